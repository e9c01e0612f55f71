/*
 * Wraps a Direct2D bounds-adjustment transform whose integer output rectangle can be read and set.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1BoundsAdjustmentTransform>]
public interface IBoundsAdjustmentTransform
    : ITransformNode, IInternalImpl
{
    RectInt32 OutputRect { get; set; }
}
