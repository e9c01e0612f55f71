/*
 * Declares an ink style: the shape of the nib and the transform applied to it.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1InkStyle>]
public unsafe interface IDeviceInkStyle
    : IDirect2DResource
{
    InkNibShape NibShape { get; set; }
    Matrix3x2Float NibTransform { get; set; }
}
