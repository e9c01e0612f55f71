/*
 * Declares the effect type, whose behavior lives in Props and Impl.
 */
#nullable enable

using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect3
    : CustomEffect<AffineTransform2DEffect3.Props>
{
    public AffineTransform2DEffect3(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Builds the effect, then sets the input and four properties in one step, using the same
    /// defaults as the specs.
    /// </summary>
    public AffineTransform2DEffect3(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        in Matrix3x2Double transformMatrix,
        AffineTransform2DInterpolationMode2 interpolationMode = AffineTransform2DInterpolationMode2.Linear,
        BorderMode borderMode = BorderMode.Soft,
        float sharpness = 0.0f)
        : this(factory)
    {
        Properties.Input.Set(input, true);
        Properties.TransformMatrix.SetValue(transformMatrix);
        Properties.InterpolationMode.SetValue(interpolationMode);
        Properties.BorderMode.SetValue(borderMode);
        Properties.Sharpness.SetValue(sharpness);
    }
}
