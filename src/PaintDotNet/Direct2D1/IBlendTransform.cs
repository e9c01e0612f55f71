/*
 * Wraps a Direct2D blend transform whose blend description can be read and replaced.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1BlendTransform>]
public interface IBlendTransform
    : IConcreteTransform, IInternalImpl
{
    BlendDescription Description { get; set; }
}
