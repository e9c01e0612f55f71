/*
 * Declares creating a bitmap source clipped to a rectangle, with IObjectRef as its base. The
 * generic form redeclares CreateClipper with new, so callers that know TPixel get an
 * IBitmapSource<TPixel>. Both results may be null.
 */
#pragma warning disable CA1708 // Identifiers should differ by more than case
#pragma warning disable CA1822 // Mark members as static

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal interface IBitmapSourceCreateClipper
        : IObjectRef
    {
        IBitmapSource? CreateClipper(RectInt32 rect);
    }

    internal interface IBitmapSourceCreateClipper<TPixel>
        : IBitmapSourceCreateClipper
        where TPixel : unmanaged, INaturalPixelInfo
    {
        new IBitmapSource<TPixel>? CreateClipper(RectInt32 rect);
    }
}
