// STAND-IN (Windows-only engine): drawing into a GDI device context goes through a Direct2D
// render target bound to the device context's handle (HDC), which needs Windows. Here the
// context returned draws into a one-pixel null target, so measuring and layout code runs but
// nothing reaches the device context.
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;
using PaintDotNet.Direct2D1;
using System.Drawing;

namespace PaintDotNet.Drawing;

internal static partial class DrawingContextUtil
{
    /// <summary>
    /// Begins drawing into <paramref name="bounds"/> of a GDI device context. Stand-in: see the
    /// top of this file.
    /// </summary>
    public static IDrawingContext BeginDraw(System.Drawing.IDeviceContext deviceContext, Rectangle bounds, bool antiAliasing)
    {
        IDrawingContext dc = DrawingContext.BeginDrawNull();
        dc.AntialiasMode = antiAliasing ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased;
        return dc;
    }
}
