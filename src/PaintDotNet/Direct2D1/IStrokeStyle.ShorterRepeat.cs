/*
 * Declares the stroke-style wrapper over the base ID2D1StrokeStyle, with no members of its own.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1StrokeStyle>]
public interface IStrokeStyle
    : IDirect2DResource,
      IInternalImpl
{
}
