using PaintDotNet.Direct2D1;
using System.Drawing;

namespace PaintDotNet.Drawing;

internal static partial class DrawingContextUtil
{
    /// <summary>
    /// Begins drawing into <paramref name="bounds"/> of a GDI device context: a Direct2D DC render
    /// target (the pooled IDCDeviceContext of this thread's factory) bound to the device context's
    /// handle (HDC) over the bounds, wrapped as a drawing context. Ending it (disposing it) ends the
    /// drawing, gives the HDC back and returns the render target to the pool.
    /// <paramref name="enableCleartype"/> chooses ClearType text over grayscale text (a GDI device
    /// context has no alpha channel for ClearType to lose).
    /// </summary>
    public static IDrawingContext BeginDraw(System.Drawing.IDeviceContext deviceContext, Rectangle bounds, bool enableCleartype)
    {
        IDirect2DFactory factory = Direct2DFactory.PerThread;
        IDCDeviceContext dcDeviceContext = DCDeviceContextPool.GetOrCreate(factory, supportAlpha: false);
        nint hdc = 0;
        try
        {
            hdc = deviceContext.GetHdc();
            dcDeviceContext.BindDC(hdc, bounds);

            var dc = (DrawingContext)DrawingContext.BeginDraw(dcDeviceContext);

            // These run after EndDraw, which the drawing context registered first.
            dc.AddCleanupObject(() => deviceContext.ReleaseHdc());
            dc.AddCleanupObject(() => DCDeviceContextPool.Return(dcDeviceContext));

            dc.TextAntialiasMode = enableCleartype ? TextAntialiasMode.ClearType : TextAntialiasMode.Grayscale;
            return dc;
        }
        catch
        {
            if (hdc != 0)
            {
                deviceContext.ReleaseHdc();
            }

            DCDeviceContextPool.Return(dcDeviceContext);
            throw;
        }
    }
}
