/*
 * Reads a solid color into a typed pixel by viewing a single TPixel as raw bytes and letting the
 * source fill them.
 */
using System;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;

namespace PaintDotNet.Imaging
{
    internal static class SolidColorBitmapSourceExtensions
    {
        public static void GetColor<TPixel>(
            this ISolidColorBitmapSource bitmap,
            out TPixel color)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The out parameter must be assigned before a ref to it can be taken. Any bytes the
            // source leaves unwritten stay zero.
            color = default;
            // A one-element span over color, viewed as bytes, has sizeof(TPixel) entries, for
            // example 4 for a 4-byte pixel.
            bitmap.GetColor(MemoryMarshal.AsBytes(PaintDotNet.Span.Create(ref color, 1)));
        }

        public static TPixel GetColor<TPixel>(this ISolidColorBitmapSource bitmap)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            bitmap.GetColor(out TPixel color);
            return color;
        }
    }
}
