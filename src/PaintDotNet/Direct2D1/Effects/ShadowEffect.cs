/*
 * Exposes the shadow effect's input, a blur standard deviation at index 0, a color at index 1 and
 * an optimization enum at index 2.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ShadowEffect : Direct2DEffect<ShadowEffect.Props>
    {
        public ShadowEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Shadow;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<float> BlurStandardDeviation => CreatePropertyAccessor(0, FloatPropertyConverter.Instance);

            /// <summary>
            /// The RGBA float color is stored as a Vector4 property.
            /// </summary>
            public EffectPropertyAccessor<Imaging.ColorRgba128Float> Color => CreatePropertyAccessor(1, ColorRgba128FloatAsVector4FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<ShadowOptimization> Optimization => CreateEnumPropertyAccessor<ShadowOptimization>(2);
        }
    }
}
