/*
 * Typed accessors for the 3D transform effect: interpolation mode at index 0, border mode at 1 and
 * a 4x4 float matrix at 2.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class Transform3DProperties
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.Transform3D;

        public EffectPropertyAccessor<Transform3DInterpolationMode> InterpolationMode =>
            CreatePropertyAccessor<Transform3DInterpolationMode>(0, EnumPropertyMarshaler<Transform3DInterpolationMode>.Instance);

        public EffectPropertyAccessor<BorderMode> BorderMode =>
            CreatePropertyAccessor<BorderMode>(1, EnumPropertyMarshaler<BorderMode>.Instance);

        /// <summary>
        /// Each read of this property calls CreatePropertyAccessor again with index 2 and the 4x4
        /// matrix marshaler.
        /// </summary>
        public EffectPropertyAccessor<Matrix4x4Float> TransformMatrix =>
            CreatePropertyAccessor<Matrix4x4Float>(2, Matrix4x4FloatPropertyMarshaler.Instance);
    }
}
