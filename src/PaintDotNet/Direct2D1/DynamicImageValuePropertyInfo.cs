/*
 * Describes a value property of an unmanaged type T: its default, optional minimum and maximum,
 * size and change callback. Beside the typed members it exposes byte views of these values and a
 * byte-based callback. DynamicImagePropertyStorage uses these to keep every value type in one byte
 * buffer.
 */
using CommunityToolkit.HighPerformance;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1
{
    internal sealed class DynamicImageValuePropertyInfo<T>
        : DynamicImagePropertyInfo, IDynamicImageValuePropertyInfo<T>
        where T : unmanaged
    {
        private readonly T defaultValue;
        private readonly T? minValue;
        private readonly T? maxValue;
        private readonly DynamicImageValuePropertyChangedCallback? propertyChangedCallbackSpan;

        public DynamicImageValuePropertyInfo(
            Type ownerType,
            string name,
            DynamicImagePropertyOptions options,
            in T defaultValue,
            in T? minValue,
            in T? maxValue,
            DynamicImageValuePropertyChangedCallback<T>? propertyChangedCallback)
            : base(ownerType, name, DynamicImagePropertyType.Value, typeof(T), options)
        {
            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;
            PropertyChangedCallback = propertyChangedCallback;

            if (PropertyChangedCallback is not null)
            {
                // The byte-based adapter exists only when a typed callback was supplied, so
                // otherwise storage sees null.
                propertyChangedCallbackSpan = new DynamicImageValuePropertyChangedCallback(InvokePropertyChangedCallback);
            }
        }

        private void InvokePropertyChangedCallback(DynamicImage.Impl self, ReadOnlySpan<byte> oldValue, ReadOnlySpan<byte> newValue)
        {
            // MemoryMarshal.Read needs at least sizeof(T) bytes; storage always passes spans of
            // exactly ValueSize.
            PropertyChangedCallback!(self, MemoryMarshal.Read<T>(oldValue), MemoryMarshal.Read<T>(newValue));
        }

        public T DefaultValue => defaultValue;
        /// <summary>
        /// Views the readonly field's own memory as sizeof(T) bytes rather than a copy; an int
        /// default, for example, yields a 4-byte span.
        /// </summary>
        ReadOnlySpan<byte> IDynamicImageValuePropertyInfo.DefaultValue => new ReadOnlySpan<T>(in defaultValue).AsBytes();

        public T? MinValue => minValue;
        /// <summary>
        /// An absent minimum is reported as an empty span; otherwise the span covers the value
        /// inside the nullable field.
        /// </summary>
        ReadOnlySpan<byte> IDynamicImageValuePropertyInfo.MinValue => minValue.HasValue ? new ReadOnlySpan<T>(in Unsafe.AsRef(in minValue).DangerousGetValueOrNullReference()).AsBytes() : default;

        public T? MaxValue => maxValue;
        ReadOnlySpan<byte> IDynamicImageValuePropertyInfo.MaxValue => maxValue.HasValue ? new ReadOnlySpan<T>(in Unsafe.AsRef(in maxValue).DangerousGetValueOrNullReference()).AsBytes() : default;

        public unsafe int ValueSize => sizeof(T);

        public DynamicImageValuePropertyChangedCallback<T>? PropertyChangedCallback { get; }
        DynamicImageValuePropertyChangedCallback? IDynamicImageValuePropertyInfo.PropertyChangedCallback => propertyChangedCallbackSpan;
    }
}
