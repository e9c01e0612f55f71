/*
 * Declares the saturation effect's one input and its single float property at index 0, which is
 * read and written through the float converter.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class SaturationEffect : Direct2DEffect<SaturationEffect.Props>
    {
        public SaturationEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Saturation;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<float> Saturation => CreatePropertyAccessor(0, FloatPropertyConverter.Instance);
        }
    }
}
