/*
 * Exposes the spot diffuse lighting effect's input and nine properties at indices 0 to 8. Each
 * accessor pairs an index with the converter for its stored type.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class SpotDiffuseEffect : Direct2DEffect<SpotDiffuseEffect.Props>
    {
        public SpotDiffuseEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.SpotDiffuse;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Unlike in the spot specular effect, the light position here is a plain Vector3Float
            /// rather than a point.
            /// </summary>
            public EffectPropertyAccessor<Rendering.Vector3Float> LightPosition => CreatePropertyAccessor(0, Vector3FloatPropertyConverter.Instance);

            /// <summary>
            /// The target point is a Point3Float carried as a Vector3 property.
            /// </summary>
            public EffectPropertyAccessor<Rendering.Point3Float> PointsAt => CreatePropertyAccessor(1, Point3FloatAsVector3FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> Focus => CreatePropertyAccessor(2, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> LimitingConeAngle => CreatePropertyAccessor(3, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> DiffuseConstant => CreatePropertyAccessor(4, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> SurfaceScale => CreatePropertyAccessor(5, FloatPropertyConverter.Instance);

            /// <summary>
            /// The RGB float color is carried as a Vector3 property.
            /// </summary>
            public EffectPropertyAccessor<Imaging.ColorRgb96Float> Color => CreatePropertyAccessor(6, ColorRgb96FloatAsVector3FloatPropertyConverter.Instance);

            /// <summary>
            /// The kernel unit length is passed through as a raw Vector2Float.
            /// </summary>
            public EffectPropertyAccessor<Rendering.Vector2Float> KernelUnitLength => CreatePropertyAccessor(7, Vector2FloatPropertyConverter.Instance);
            
            public EffectPropertyAccessor<SpotDiffuseScaleMode> ScaleMode => CreateEnumPropertyAccessor<SpotDiffuseScaleMode>(8);
        }
    }
}
