/*
 * Declares a Direct2D layer resource that exposes its size.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1Layer>]
public unsafe interface IDeviceLayer
    : IDirect2DResource
{
    SizeFloat Size { get; }
}
