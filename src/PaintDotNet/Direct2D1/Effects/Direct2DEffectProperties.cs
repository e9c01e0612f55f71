/*
 * Base for typed effect property sets. A subclass names its effect ID and exposes accessors, and
 * BindToStorage ties it once to the IProperties of a created effect. Accessors are built on each
 * member read and capture Storage at that moment, so accessors obtained before binding hold null
 * storage.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class Direct2DEffectProperties
    {
        internal abstract EffectID EffectID { get; }

        public IProperties Storage { get; private set; }

        public EffectInfoPropertiesAccessor Info => new(this);
        /// <summary>
        /// These shared accessors use indices that are negative as int after the unchecked cast,
        /// which keeps them out of the 0-based range of effect-specific properties. MinInputs and
        /// MaxInputs are exposed as int through Int32AsUInt32PropertyConverter.
        /// </summary>
        public EffectPropertyAccessor<bool> Cached => this.CreatePropertyAccessor(unchecked((int)0x80000006), BooleanPropertyConverter.Instance);
        public EffectPropertyAccessor<BufferPrecision> Precision => this.CreateEnumPropertyAccessor<BufferPrecision>(unchecked((int)0x80000007));
        public EffectPropertyAccessor<int> MinInputs => this.CreatePropertyAccessor(unchecked((int)0x80000008), Int32AsUInt32PropertyConverter.Instance);
        public EffectPropertyAccessor<int> MaxInputs => this.CreatePropertyAccessor(unchecked((int)0x80000009), Int32AsUInt32PropertyConverter.Instance);

        protected Direct2DEffectProperties()
        {
        }

        /// <summary>
        /// Binding is one-shot: a second call throws InvalidOperationException, even with the same
        /// storage.
        /// </summary>
        public void BindToStorage(IProperties storage)
        {
            if (this.Storage is not null)
            {
                throw new InvalidOperationException();
            }

            this.Storage = storage.IsNotNull(nameof(storage));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected internal EffectInputAccessor CreateInputAccessor(int index)
        {
            return new EffectInputAccessor(index, Storage);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected internal EffectPropertyAccessor<T> CreatePropertyAccessor<T>(int index, EffectPropertyConverter<T> converter)
        {
            return EffectPropertyAccessor.Create(index, Storage, converter);
        }

        /// <summary>
        /// Shortcut for enum properties that pairs the index with the shared
        /// EnumPropertyConverter&lt;TEnum&gt; instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected internal EffectPropertyAccessor<TEnum> CreateEnumPropertyAccessor<TEnum>(int index)
            where TEnum : unmanaged, Enum
        {
            return CreatePropertyAccessor(index, EnumPropertyConverter<TEnum>.Instance);
        }
    }
}
