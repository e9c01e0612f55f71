/*
 * Declares GDI interop for a Direct2D target. GetDC returns a device context handle, and each call
 * must be matched by ReleaseDC, which takes an optional updated rectangle.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1GdiInteropRenderTarget>]
public unsafe interface IGdiInteropDeviceContext
    : IInternalImpl, PaintDotNet.ComponentModel.IObjectRef
{
    nint GetDC(DCInitializeMode mode);
    void ReleaseDC(in RectInt32? update);
}
