/*
 * Describes the point specular lighting effect. Its layout resembles the diffuse effect, but two
 * float slots for specular exponent and constant sit at indices 1 and 2.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class PointSpecularEffect
    : Direct2DEffect<PointSpecularEffect.Props>
{
    public PointSpecularEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.PointSpecular;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<Vector3Float> LightPosition => CreatePropertyAccessor<Vector3Float>(
            0,
            Vector3FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> SpecularExponent => CreatePropertyAccessor<float>(
            1,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> SpecularConstant => CreatePropertyAccessor<float>(
            2,
            FloatPropertyConverter.Instance);

        /// <summary>
        /// The two specular slots shift the shared properties by one compared with the diffuse
        /// effect: SurfaceScale is 3 here instead of 2, Color 4, KernelUnitLength 5 and ScaleMode
        /// 6.
        /// </summary>
        public EffectPropertyAccessor<float> SurfaceScale => CreatePropertyAccessor<float>(
            3,
            FloatPropertyConverter.Instance);

        /// <summary>
        /// Callers pass a ColorRgb96Float, which is stored as a Vector3Float through the color
        /// converter.
        /// </summary>
        public EffectPropertyAccessor<ColorRgb96Float> Color => CreatePropertyAccessor<ColorRgb96Float>(
            4,
            ColorRgb96FloatAsVector3FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<Vector2Float> KernelUnitLength => CreatePropertyAccessor<Vector2Float>(
            5,
            Vector2FloatPropertyConverter.Instance);

        /// <summary>
        /// Enum scale mode at index 6, through CreateEnumPropertyAccessor.
        /// </summary>
        public EffectPropertyAccessor<PointSpecularScaleMode> ScaleMode => CreateEnumPropertyAccessor<PointSpecularScaleMode>(
            6);
    }
}
