/*
 * Render target bound to a native device-context handle, drawing into the given sub-rectangle of
 * it.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("1c51bc64-de61-46fd-9899-63a5d8f03950")]
    public interface IDCRenderTarget
        : IRenderTarget
    {
        void BindDC(nint hdc, RectInt32 subRect);
    }
}
