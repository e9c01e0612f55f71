/*
 * Describes the point diffuse lighting effect. It holds a light position, diffuse constant,
 * surface scale, color, kernel unit length and scale mode at indices 0–5. Every getter pairs a
 * fixed index with a converter.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class PointDiffuseEffect
    : Direct2DEffect<PointDiffuseEffect.Props>
{
    public PointDiffuseEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.PointDiffuse;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<Vector3Float> LightPosition => CreatePropertyAccessor<Vector3Float>(
            0,
            Vector3FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> DiffuseConstant => CreatePropertyAccessor<float>(
            1,
            FloatPropertyConverter.Instance);


        public EffectPropertyAccessor<float> SurfaceScale => CreatePropertyAccessor<float>(
            2,
            FloatPropertyConverter.Instance);

        /// <summary>
        /// Callers pass a ColorRgb96Float, which is stored as a Vector3Float through the color
        /// converter.
        /// </summary>
        public EffectPropertyAccessor<ColorRgb96Float> Color => CreatePropertyAccessor<ColorRgb96Float>(
            3,
            ColorRgb96FloatAsVector3FloatPropertyConverter.Instance);

        /// <summary>
        /// Stored directly as a Vector2Float, with no cast.
        /// </summary>
        public EffectPropertyAccessor<Vector2Float> KernelUnitLength => CreatePropertyAccessor<Vector2Float>(
            4,
            Vector2FloatPropertyConverter.Instance);

        /// <summary>
        /// Enum scale mode at the last index, 5, read and written through
        /// CreateEnumPropertyAccessor.
        /// </summary>
        public EffectPropertyAccessor<PointDiffuseScaleMode> ScaleMode => CreateEnumPropertyAccessor<PointDiffuseScaleMode>(
            5);
    }
}
