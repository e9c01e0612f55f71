/*
 * Wraps a Direct2D border transform with separate horizontal and vertical extend modes for edge
 * pixels.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1BorderTransform>]
public interface IBorderTransform
    : IConcreteTransform, IInternalImpl
{
    ExtendMode ExtendModeX { get; set; }
    ExtendMode ExtendModeY { get; set; }
}
