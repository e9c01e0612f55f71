/*
 * Exposes the scale effect's input and five properties by positional index 0 to 4. Each accessor
 * is built fresh on every read of its property.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ScaleEffect : Direct2DEffect<ScaleEffect.Props>
    {
        public ScaleEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Scale;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<Rendering.Vector2Float> Scale => CreatePropertyAccessor(0, Vector2FloatPropertyConverter.Instance);

            /// <summary>
            /// The center point is a Point2Float stored as a Vector2.
            /// </summary>
            public EffectPropertyAccessor<Rendering.Point2Float> CenterPoint => CreatePropertyAccessor(1, Point2FloatAsVector2FloatPropertyConverter.Instance);

            /// <summary>
            /// Enum properties use the enum accessor rather than a named converter.
            /// </summary>
            public EffectPropertyAccessor<ScaleInterpolationMode> InterpolationMode => CreateEnumPropertyAccessor<ScaleInterpolationMode>(2);

            public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(3);

            public EffectPropertyAccessor<float> Sharpness => CreatePropertyAccessor(4, FloatPropertyConverter.Instance);
        }
    }
}
