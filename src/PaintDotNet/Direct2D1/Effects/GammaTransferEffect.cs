/*
 * Wraps the effect identified by EffectIDs.GammaTransfer. Its nested Props class maps each channel
 * parameter to a fixed property index and a converter. Every getter builds its accessor through
 * CreatePropertyAccessor or CreateInputAccessor on each read. Indices run in channel order red,
 * green, blue, alpha, with four slots per channel, followed by ClampOutput.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class GammaTransferEffect
    : Direct2DEffect<GammaTransferEffect.Props>
{
    /// <summary>
    /// Passes the factory straight to the base type, which creates the effect.
    /// </summary>
    public GammaTransferEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        /// <summary>
        /// Selects the effect whose property table the indices below address, so the indices must
        /// stay in step with this ID.
        /// </summary>
        internal override EffectID EffectID => EffectIDs.GammaTransfer;
        /// <summary>
        /// The effect exposes one input, at slot 0.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// A channel's block starts at 4 times its position: red 0, green 4, blue 8, alpha 12.
        /// Inside a block the order is amplitude, exponent, offset, disable, so BlueExponent is 8 +
        /// 1 = 9.
        /// </summary>
        public EffectPropertyAccessor<float> RedAmplitude => CreatePropertyAccessor<float>(
            0,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> RedExponent => CreatePropertyAccessor<float>(
            1,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> RedOffset => CreatePropertyAccessor<float>(
            2,
            FloatPropertyConverter.Instance);

        /// <summary>
        /// Each channel's disable flag takes the last slot of its block and uses the bool converter
        /// rather than the float converter.
        /// </summary>
        public EffectPropertyAccessor<bool> RedDisable => CreatePropertyAccessor<bool>(
            3,
            BooleanPropertyConverter.Instance);

        public EffectPropertyAccessor<float> GreenAmplitude => CreatePropertyAccessor<float>(
            4,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> GreenExponent => CreatePropertyAccessor<float>(
            5,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> GreenOffset => CreatePropertyAccessor<float>(
            6,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<bool> GreenDisable => CreatePropertyAccessor<bool>(
            7,
            BooleanPropertyConverter.Instance);

        public EffectPropertyAccessor<float> BlueAmplitude => CreatePropertyAccessor<float>(
            8,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> BlueExponent => CreatePropertyAccessor<float>(
            9,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> BlueOffset => CreatePropertyAccessor<float>(
            10,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<bool> BlueDisable => CreatePropertyAccessor<bool>(
            11,
            BooleanPropertyConverter.Instance);

        public EffectPropertyAccessor<float> AlphaAmplitude => CreatePropertyAccessor<float>(
            12,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> AlphaExponent => CreatePropertyAccessor<float>(
            13,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> AlphaOffset => CreatePropertyAccessor<float>(
            14,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<bool> AlphaDisable => CreatePropertyAccessor<bool>(
            15,
            BooleanPropertyConverter.Instance);

        /// <summary>
        /// Comes after the 16 channel slots, at index 16. Adding a channel property would shift
        /// this index.
        /// </summary>
        public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor<bool>(
            16,
            BooleanPropertyConverter.Instance);
    }
}
