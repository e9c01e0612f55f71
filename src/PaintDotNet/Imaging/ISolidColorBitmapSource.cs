/*
 * Exposes a solid-color source's typed pixel through the untyped GetColor call by reading that one
 * TPixel value as raw bytes and copying them into the caller's buffer.
 */
using System;
using System.Buffers;
using System.Collections.Immutable;
using CommunityToolkit.HighPerformance;

namespace PaintDotNet.Imaging;

internal interface ISolidColorBitmapSource<TPixel>
    : ISolidColorBitmapSource,
      IBitmapSource<TPixel>

    where TPixel : unmanaged, INaturalPixelInfo
{
    TPixel Color { get; }

    void ISolidColorBitmapSource.GetColor(Span<byte> buffer)
    {
        TPixel color = this.Color;

        // A one-element span over the local copy lets the value be viewed as bytes.
        ReadOnlySpan<TPixel> srcSpan = ReadOnlySpan.Create(ref color);
        srcSpan.AsBytes<TPixel>()
               .CopyTo(buffer);
    }
}
