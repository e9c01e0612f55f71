/*
 * A readonly struct pairs one property slot, an index into an IProperties store, with a typed
 * converter so that callers can read and write that slot as T. Name lookups go through
 * PropertiesExtensions. Value reads, writes and the reported PropertyType are handed to the
 * converter, which is given the storage and index on each call. The struct caches no property
 * value.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// The debugger display calls GetName and GetValue, so inspecting an instance in the debugger
    /// reads live from the storage.
    /// </summary>
    [DebuggerDisplay("Name = {GetName()}, Value = {GetValue()}")]
    internal readonly struct EffectPropertyAccessor<T>
        : IEffectPropertyAccessor<T>, IEffectPropertyAccessor
    {
        private readonly int index;
        private readonly IProperties storage;
        private readonly EffectPropertyConverter<T> converter;

        public int Index
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.index;
        }

        public PropertyType PropertyType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.Converter.PropertyType;
        }

        internal IProperties Storage
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.storage;
        }

        internal EffectPropertyConverter<T> Converter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.converter;
        }

        /// <summary>
        /// Gives non-generic callers the same typed converter as its base type.
        /// </summary>
        EffectPropertyConverter IEffectPropertyAccessor.Converter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.Converter;
        }

        /// <summary>
        /// Arguments are stored unchecked, so range and null checks fall to the storage and
        /// converter calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal EffectPropertyAccessor(
            int index,
            IProperties storage,
            EffectPropertyConverter<T> converter)
        {
            this.index = index;
            this.storage = storage;
            this.converter = converter;
        }

        public string GetName()
        {
            return PropertiesExtensions.GetPropertyName(this.Storage, this.Index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T GetValue()
        {
            return this.Converter.GetValue(this.Storage, this.Index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValue(T value)
        {
            // Copies of this struct share the storage reference, so a write made through any copy
            // is seen by all of them.
            this.Converter.SetValue(this.Storage, this.Index, value);
        }
    }
}
