/*
 * Describes the Gaussian blur effect's input and its three properties: a float standard deviation
 * at index 0, then two enum settings at indices 1 and 2.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class GaussianBlurEffect
    : Direct2DEffect<GaussianBlurEffect.Props>
{
    public GaussianBlurEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.GaussianBlur;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> StandardDeviation => CreatePropertyAccessor<float>(
            0,
            FloatPropertyConverter.Instance);

        /// <summary>
        /// Enum properties go through CreateEnumPropertyAccessor, which takes no converter
        /// argument, unlike the float property above.
        /// </summary>
        public EffectPropertyAccessor<GaussianBlurOptimization> Optimization => CreateEnumPropertyAccessor<GaussianBlurOptimization>(
            1);

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(
            2);
    }
}
