/*
 * Describes the linear transfer effect, which gives each color channel a y-intercept, a slope and
 * a disable flag, plus a final clamp flag. Channels run red, green, blue, alpha, three slots each,
 * so a channel's block begins at 3 times its position. Every getter creates its accessor through
 * the base helpers on each read, pairing a fixed index with a float or bool converter.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class LinearTransferEffect
    : Direct2DEffect<LinearTransferEffect.Props>
{
    public LinearTransferEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.LinearTransfer;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Red takes indices 0–2. The same layout gives alpha 3 × 3 = 9 for AlphaYIntercept, 10 for
        /// AlphaSlope and 11 for AlphaDisable.
        /// </summary>
        public EffectPropertyAccessor<float> RedYIntercept => CreatePropertyAccessor<float>(
            0,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> RedSlope => CreatePropertyAccessor<float>(
            1,
            FloatPropertyConverter.Instance);

        /// <summary>
        /// Each channel's disable flag is the third slot of its block and uses the bool converter.
        /// </summary>
        public EffectPropertyAccessor<bool> RedDisable => CreatePropertyAccessor<bool>(
            2,
            BooleanPropertyConverter.Instance);

        public EffectPropertyAccessor<float> GreenYIntercept => CreatePropertyAccessor<float>(
            3,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> GreenSlope => CreatePropertyAccessor<float>(
            4,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<bool> GreenDisable => CreatePropertyAccessor<bool>(
            5,
            BooleanPropertyConverter.Instance);

        public EffectPropertyAccessor<float> BlueYIntercept => CreatePropertyAccessor<float>(
            6,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> BlueSlope => CreatePropertyAccessor<float>(
            7,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<bool> BlueDisable => CreatePropertyAccessor<bool>(
            8,
            BooleanPropertyConverter.Instance);

        public EffectPropertyAccessor<float> AlphaYIntercept => CreatePropertyAccessor<float>(
            9,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<float> AlphaSlope => CreatePropertyAccessor<float>(
            10,
            FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<bool> AlphaDisable => CreatePropertyAccessor<bool>(
            11,
            BooleanPropertyConverter.Instance);

        /// <summary>
        /// Follows the twelve channel slots, at index 12; adding or removing a channel property
        /// would move it.
        /// </summary>
        public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor<bool>(
            12,
            BooleanPropertyConverter.Instance);
    }
}
