/*
 * Describes the luminance-to-alpha effect. It exposes only its input at slot 0 and no configurable
 * properties.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class LuminanceToAlphaEffect
    : Direct2DEffect<LuminanceToAlphaEffect.Props>
{
    public LuminanceToAlphaEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.LuminanceToAlpha;
        public EffectInputAccessor Input => CreateInputAccessor(0);
    }
}
