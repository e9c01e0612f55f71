/*
 * Describes the premultiply effect, which exposes only its input at slot 0 and no properties.
 */
namespace PaintDotNet.Direct2D1.Effects;

internal sealed class PremultiplyEffect
    : Direct2DEffect<PremultiplyEffect.Props>
{
    public PremultiplyEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.Premultiply;
        public EffectInputAccessor Input => CreateInputAccessor(0);
    }
}
