using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's 2D affine transform effect: resamples its input through a 3x2 matrix, with a choice
/// of interpolation, a hard or soft border, and a sharpness for the cubic modes.
/// </summary>
public sealed class AffineTransform2DEffect
    : DeviceEffect<AffineTransform2DEffect.Props>
{
    public AffineTransform2DEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public AffineTransform2DEffect(
        IDeviceEffectFactory factory,
        IDeviceImage? input,
        Matrix3x2Float transformMatrix,
        AffineTransform2DInterpolationMode interpolationMode = AffineTransform2DInterpolationMode.Linear,
        BorderMode borderMode = BorderMode.Soft)
        : this(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.TransformMatrix.SetValue(in transformMatrix);
        this.Properties.InterpolationMode.SetValue(in interpolationMode);
        this.Properties.BorderMode.SetValue(in borderMode);
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.AffineTransform2D;

        /// <summary>
        /// The property indices are those of the built-in effect: interpolation mode 0, border
        /// mode 1, matrix 2, sharpness 3.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);
        public EffectPropertyAccessor<AffineTransform2DInterpolationMode> InterpolationMode => CreateEnumPropertyAccessor<AffineTransform2DInterpolationMode>(0);
        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(1);
        public EffectPropertyAccessor<Matrix3x2Float> TransformMatrix => CreatePropertyAccessor(2, Matrix3x2FloatPropertyConverter.Instance);
        public EffectPropertyAccessor<float> Sharpness => CreateFloatPropertyAccessor(3);
    }
}
