/*
 * Declares a render target bound to a window handle, adding a window-state check and pixel
 * resizing to the base render-target contract.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd90698-12e2-11dc-9fed-001143a055f9")]
    public interface IHwndRenderTarget
        : IRenderTarget
    {
        nint Hwnd { get; }
        WindowState CheckWindowState();
        void Resize(SizeInt32 pixelSize);
    }
}
