/*
 * Describes the hue rotation effect: one input and a single float Angle property at index 0, which
 * uses the shared float converter.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class HueRotationEffect
    : Direct2DEffect<HueRotationEffect.Props>
{
    public HueRotationEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.HueRotation;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Angle => CreatePropertyAccessor<float>(
            0,
            FloatPropertyConverter.Instance);
    }
}
