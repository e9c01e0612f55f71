using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using PixelFormat = PaintDotNet.Imaging.PixelFormat;

namespace PaintDotNet.Drawing;

/// <summary>
/// Draws with Direct2D into GDI+ surfaces.
/// </summary>
internal static partial class DrawingContextUtil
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
    /// <summary>
    /// Draws into the given rectangle of a GDI+ surface. The drawing goes to an offscreen
    /// premultiplied bitmap the size of <paramref name="rect"/> (the callback draws in the
    /// surface's coordinates: the context is translated by the rectangle's location), which is
    /// then copied over that rectangle of <paramref name="g"/>.
    /// </summary>
    public static void Draw(
        IDirect2DFactory factory,
        Graphics g,
        RectInt32 rect,
        bool antiAliasing,
        Action<IDrawingContext> drawingCallback)
    {
        Draw(factory, g, rect, antiAliasing, System.Drawing.Drawing2D.CompositingMode.SourceCopy, drawingCallback);
    }

    private static void Draw(
        IDirect2DFactory factory,
        Graphics g,
        RectInt32 rect,
        bool antiAliasing,
        System.Drawing.Drawing2D.CompositingMode compositingMode,
        Action<IDrawingContext> drawingCallback)
    {
        if (rect.Width <= 0 || rect.Height <= 0)
        {
            return;
        }

        using Bitmap bitmap = new(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        BitmapData bitmapData = bitmap.LockBits(
            new Rectangle(0, 0, rect.Width, rect.Height),
            ImageLockMode.ReadWrite,
            System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        try
        {
            Draw(factory, bitmapData, PixelFormats.Pbgra32, dc =>
            {
                dc.AntialiasMode = antiAliasing ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased;
                dc.Transform = Matrix3x2Float.Translation(-rect.X, -rect.Y);
                drawingCallback(dc);
            });
        }
        finally
        {
            bitmap.UnlockBits(bitmapData);
        }

        var oldCompositingMode = g.CompositingMode;
        g.CompositingMode = compositingMode;
        try
        {
            g.DrawImageUnscaled(bitmap, rect.X, rect.Y);
        }
        finally
        {
            g.CompositingMode = oldCompositingMode;
        }
    }

    /// <summary>
    /// Draws into the given rectangle of a GDI+ surface, as the overload above does with
    /// antialiasing. With <paramref name="drawBackground"/> the drawing is blended over what
    /// <paramref name="g"/> already shows there; without it, it replaces that rectangle outright
    /// (transparent areas included), for callbacks that fill their whole area.
    /// </summary>
    public static void Draw(
        IDirect2DFactory factory,
        Graphics g,
        Rectangle rect,
        bool drawBackground,
        Action<IDrawingContext> drawingCallback)
    {
        Draw(
            factory,
            g,
            (RectInt32)rect,
            true,
            drawBackground ? System.Drawing.Drawing2D.CompositingMode.SourceOver : System.Drawing.Drawing2D.CompositingMode.SourceCopy,
            drawingCallback);
    }
}
