/*
 * Exposes only the unpremultiply effect's single input at index 0 and declares no property
 * accessors.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class UnPremultiplyEffect : Direct2DEffect<UnPremultiplyEffect.Props>
    {
        public UnPremultiplyEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.UnPremultiply;

            public EffectInputAccessor Input => CreateInputAccessor(0);
        }
    }
}
