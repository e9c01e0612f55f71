/*
 * Callback shapes for value property changes on a DynamicImage.Impl: old and new values as raw
 * bytes, or as unmanaged typed values.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    internal delegate void DynamicImageValuePropertyChangedCallback(DynamicImage.Impl self, ReadOnlySpan<byte> oldValue, ReadOnlySpan<byte> newValue);

    internal delegate void DynamicImageValuePropertyChangedCallback<T>(DynamicImage.Impl self, T oldValue, T newValue)
        where T : unmanaged;
}
