/*
 * Wraps the affine transform effect. Props gives the image input and each property a typed
 * accessor keyed by slot index: one input, then the interpolation mode, border mode, 3x2 matrix
 * and sharpness at property slots 0 to 3. Converters turn the matrix and the float into the
 * effect's raw values.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Applies a 3x2 affine transformation with sharpness control.
    /// </summary>
    /// <remarks>
    /// <see href="https://docs.microsoft.com/en-us/windows/win32/direct2d/affinetransform2d"/>
    /// </remarks>
    internal sealed class AffineTransform2DEffect
        : Direct2DEffect<AffineTransform2DEffect.Props>
    {
        public AffineTransform2DEffect(
            IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.AffineTransform2D;

            /// <summary>
            /// Inputs and properties are numbered separately, so Input and InterpolationMode can
            /// both use index 0.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);
            public EffectPropertyAccessor<AffineTransform2DInterpolationMode> InterpolationMode => CreateEnumPropertyAccessor<AffineTransform2DInterpolationMode>(0);
            public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(1);
            public EffectPropertyAccessor<Matrix3x2Float> TransformMatrix => CreatePropertyAccessor<Matrix3x2Float>(2, Matrix3x2FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> Sharpness => CreatePropertyAccessor<float>(3, FloatPropertyConverter.Instance);
        }
    }
}
