/*
 * Sealed concrete transform for one shader type; both constructors just pass the effect context,
 * and optionally the shader, to the base class.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class PixelShaderTransform<TShader>
    : PixelShaderTransformBase<TShader>
    where TShader : unmanaged, IPixelShader<TShader>
{
    public PixelShaderTransform(IDeviceEffectContext effectContext)
        : base(effectContext)
    {
    }

    public PixelShaderTransform(IDeviceEffectContext effectContext, in TShader shader)
        : base(effectContext, in shader)
    {
    }
}
