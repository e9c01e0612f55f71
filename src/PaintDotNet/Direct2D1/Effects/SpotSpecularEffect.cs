/*
 * Exposes the spot specular lighting effect's input and ten properties at indices 0 to 9. The
 * layout matches the spot diffuse effect, except that the specular exponent and specular constant
 * replace the diffuse constant, which shifts every later index by one.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class SpotSpecularEffect : Direct2DEffect<SpotSpecularEffect.Props>
    {
        public SpotSpecularEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.SpotSpecular;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Both the light position and the target are Point3Float values stored as Vector3
            /// properties.
            /// </summary>
            public EffectPropertyAccessor<Rendering.Point3Float> LightPosition => CreatePropertyAccessor(0, Point3FloatAsVector3FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<Rendering.Point3Float> PointsAt => CreatePropertyAccessor(1, Point3FloatAsVector3FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> Focus => CreatePropertyAccessor(2, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> LimitingConeAngle => CreatePropertyAccessor(3, FloatPropertyConverter.Instance);
            
            /// <summary>
            /// Indices 4 and 5 hold the specular terms, and changing their order would misroute
            /// every later property.
            /// </summary>
            public EffectPropertyAccessor<float> SpecularExponent => CreatePropertyAccessor(4, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> SpecularConstant => CreatePropertyAccessor(5, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> SurfaceScale => CreatePropertyAccessor(6, FloatPropertyConverter.Instance);

            /// <summary>
            /// The RGB color is stored as a Vector3, at index 7 here versus 6 in the diffuse
            /// effect.
            /// </summary>
            public EffectPropertyAccessor<Imaging.ColorRgb96Float> Color => CreatePropertyAccessor(7, ColorRgb96FloatAsVector3FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<Rendering.Vector2Float> KernelUnitLength => CreatePropertyAccessor(8, Vector2FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<SpotSpecularScaleMode> ScaleMode => CreateEnumPropertyAccessor<SpotSpecularScaleMode>(9);
        }
    }
}
