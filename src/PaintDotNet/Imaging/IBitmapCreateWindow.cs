/*
 * Declares creating a bitmap window over a rectangle, on top of the clipper interfaces. The
 * generic form redeclares CreateWindow with new, so callers that know TPixel get an
 * IBitmap<TPixel>. Both results may be null.
 */
#pragma warning disable CA1708 // Identifiers should differ by more than case
#pragma warning disable CA1822 // Mark members as static

using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal interface IBitmapCreateWindow
        : IBitmapSourceCreateClipper
    {
        IBitmap? CreateWindow(RectInt32 rect);
    }

    internal interface IBitmapCreateWindow<TPixel>
        : IBitmapCreateWindow,
          IBitmapSourceCreateClipper<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        new IBitmap<TPixel>? CreateWindow(RectInt32 rect);
    }
}
