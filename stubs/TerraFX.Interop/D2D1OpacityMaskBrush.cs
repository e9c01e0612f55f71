// Stand-in for the TerraFX.Interop.DirectX package, written by hand: ID2D1OpacityMaskBrush, which
// src/PaintDotNet/Direct2D1/D2D1HwndRenderTarget.cs names in a using alias and calls nothing on.
// The Windows SDK headers declare no interface of that name, so it has no IID, vtable or members
// here.
#pragma warning disable CS1591

namespace TerraFX.Interop.DirectX;

public unsafe partial struct ID2D1OpacityMaskBrush
{
}
