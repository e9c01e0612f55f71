/*
 * Describes the 3D perspective transform effect as eight properties at indices 0–7. The first two
 * are enum settings for interpolation and border handling, followed by a float depth. The rest are
 * vectors and points for the perspective origin, offsets, rotation origin and rotation.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class PerspectiveTransform3DEffect
    : Direct2DEffect<PerspectiveTransform3DEffect.Props>
{
    public PerspectiveTransform3DEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.PerspectiveTransform3D;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<PerspectiveTransform3DInterpolationMode> InterpolationMode => CreateEnumPropertyAccessor<PerspectiveTransform3DInterpolationMode>(
            0);

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(
            1);

        public EffectPropertyAccessor<float> Depth => CreatePropertyAccessor<float>(
            2,
            FloatPropertyConverter.Instance);

        /// <summary>
        /// Callers pass a Point2Float, but storage holds a Vector2Float; the converter casts
        /// between the two.
        /// </summary>
        public EffectPropertyAccessor<Point2Float> PerspectiveOrigin => CreatePropertyAccessor<Point2Float>(
            3,
            Point2FloatAsVector2FloatPropertyConverter.Instance);

        /// <summary>
        /// LocalOffset, GlobalOffset and Rotation are stored as they are with the Vector3Float
        /// converter. Only RotationOrigin, at index 6, is cast from a Point3Float.
        /// </summary>
        public EffectPropertyAccessor<Vector3Float> LocalOffset => CreatePropertyAccessor<Vector3Float>(
            4,
            Vector3FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<Vector3Float> GlobalOffset => CreatePropertyAccessor<Vector3Float>(
            5,
            Vector3FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<Point3Float> RotationOrigin => CreatePropertyAccessor<Point3Float>(
            6,
            Point3FloatAsVector3FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<Vector3Float> Rotation => CreatePropertyAccessor<Vector3Float>(
            7,
            Vector3FloatPropertyConverter.Instance);
    }
}
