using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Drawing.Imaging;
using PixelFormat = PaintDotNet.Imaging.PixelFormat;

namespace PaintDotNet.Drawing;

/// <summary>
/// Draws with Direct2D into GDI+ surfaces.
/// </summary>
internal static class DrawingContextUtil
{
    /// <summary>
    /// Draws into locked GDI+ bitmap bits; <paramref name="pixelFormat"/> is the imaging format of
    /// the bits (see <see cref="GdipPixelFormatExtensions.GetImagingPixelFormat"/>). The bits must
    /// stay locked until this returns.
    /// </summary>
    public static unsafe void Draw(
        IDirect2DFactory factory,
        BitmapData bitmapData,
        PixelFormat pixelFormat,
        Action<IDrawingContext> drawingCallback)
    {
        DrawingContext.Draw(
            factory,
            (void*)bitmapData.Scan0,
            new SizeInt32(bitmapData.Width, bitmapData.Height),
            bitmapData.Stride,
            in pixelFormat,
            drawingCallback);
    }
}
