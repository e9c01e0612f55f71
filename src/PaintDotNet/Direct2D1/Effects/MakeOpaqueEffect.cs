using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Sets every pixel's alpha to 1 and leaves its color as it stands: Direct2D's color matrix
/// effect with the identity for color, 0 for the alpha column's inputs and 1 as its offset, in
/// straight mode so the color is never divided or multiplied by the old alpha.
/// </summary>
internal sealed class MakeOpaqueEffect
    : DeviceEffect<ColorMatrixEffect.Props>
{
    private static readonly Matrix5x4Float opaqueMatrix = new(
        1, 0, 0, 0,
        0, 1, 0, 0,
        0, 0, 1, 0,
        0, 0, 0, 0,
        0, 0, 0, 1);

    public MakeOpaqueEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
        this.Properties.ColorMatrix.SetValue(opaqueMatrix);
        this.Properties.AlphaMode.SetValue(ColorMatrixAlphaMode.Straight);
    }
}
