/*
 * Exposes typed accessors for the four indexed properties of the affine 2D transform effect, each
 * pairing a fixed property index with a marshaler that converts between the managed type and the
 * stored form.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class AffineTransform2DProperties
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.AffineTransform2D;

        public EffectPropertyAccessor<AffineTransform2DInterpolationMode> InterpolationMode =>
            CreatePropertyAccessor<AffineTransform2DInterpolationMode>(0, EnumPropertyMarshaler<AffineTransform2DInterpolationMode>.Instance);

        public EffectPropertyAccessor<BorderMode> BorderMode =>
            CreatePropertyAccessor<BorderMode>(1, EnumPropertyMarshaler<BorderMode>.Instance);

        /// <summary>
        /// Index 2 carries a 3x2 float matrix through its own marshaler, while the other three use
        /// enum or float marshalers.
        /// </summary>
        public EffectPropertyAccessor<Matrix3x2Float> TransformMatrix =>
            CreatePropertyAccessor<Matrix3x2Float>(2, Matrix3x2FloatPropertyMarshaler.Instance);

        public EffectPropertyAccessor<float> Sharpness => 
            CreatePropertyAccessor<float>(3, FloatPropertyMarshaler.Instance);
    }
}
