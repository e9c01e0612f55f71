// STAND-IN (Windows-only engine): drawing into a GDI device context goes through a Direct2D
// render target bound to the device context's handle (HDC), which needs Windows. Here the
// context returned draws into a one-pixel null target, so measuring and layout code runs but
// nothing reaches the device context.
using PaintDotNet.Direct2D1;
using System.Drawing;

namespace PaintDotNet.Drawing;

internal static partial class DrawingContextUtil
{
    /// <summary>
    /// Begins drawing into <paramref name="bounds"/> of a GDI device context. Stand-in: see the
    /// top of this file. <paramref name="enableCleartype"/> chooses ClearType text over grayscale
    /// text (a GDI device context has no alpha channel for ClearType to lose).
    /// </summary>
    public static IDrawingContext BeginDraw(System.Drawing.IDeviceContext deviceContext, Rectangle bounds, bool enableCleartype)
    {
        IDrawingContext dc = DrawingContext.BeginDrawNull();
        dc.TextAntialiasMode = enableCleartype ? TextAntialiasMode.ClearType : TextAntialiasMode.Grayscale;
        return dc;
    }
}
