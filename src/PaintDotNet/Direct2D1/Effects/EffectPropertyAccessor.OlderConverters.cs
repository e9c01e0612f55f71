/*
 * Holds the factory for property accessors and the converter base types. A converter fixes the
 * native PropertyType and the managed type T, and reads or writes one indexed value of an
 * IProperties. The private protected constructors let only derived classes in this assembly create
 * converters.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class EffectPropertyAccessor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static EffectPropertyAccessor<T> Create<T>(int index, IProperties storage, EffectPropertyConverter<T> converter)
        {
            return new(index, storage, converter);
        }
    }

    internal abstract class EffectPropertyConverter
    {
        /// <summary>
        /// The managed side of the conversion; the generic subclass returns typeof(T).
        /// </summary>
        public abstract Type SourceType { get; }

        public PropertyType PropertyType { get; }

        private protected unsafe EffectPropertyConverter(PropertyType propertyType)
        {
            this.PropertyType = propertyType;
        }
    }

    internal abstract class EffectPropertyConverter<T>
        : EffectPropertyConverter
    {
        public abstract T GetValue(IProperties storage, int index);

        public abstract void SetValue(IProperties storage, int index, T value);

        public override Type SourceType => typeof(T);

        private protected unsafe EffectPropertyConverter(PropertyType propertyType)
            : base(propertyType)
        {
        }
    }
}
