/*
 * A Direct2D pixel shader that samples its input at 16 subpixel phases under a scale-and-translate
 * transform, then passes the result through hard-border handling.
 */
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2;

internal unsafe partial struct LinearMultisample16xDrawTransform
{
    /// <summary>
    /// Draws with a scale/translate-only transform, 16x multisampling, and hard borders.
    /// </summary>
    [AutoConstructor]
    public partial struct ScaleTranslationOnlyHardBorderShader
        : ID2D1PixelShader
    {
        /// <summary>
        /// Fields are laid out in declaration order, matching the running byte offsets noted beside
        /// each one.
        /// </summary>
        public BaseDrawTransform.HardBorderNoRotationConstants borderConstants; // 0 + 32 = 32 bytes
        public BaseDrawTransform.ScaleTranslationOnlyConstants transformConstants; // 32 + 16 = 48 bytes
        public BaseDrawTransform.Multisample16xConstants multisample16xConstants; // 48 + 128 = 176 bytes

        /// <inheritdoc/>
        public float4 Execute()
        {
            float4 rgba = EvaluateInput16xPhaseRGBA(transformConstants, multisample16xConstants);

            // The border step takes the already multisampled color as input, so sampling must come
            // first.
            rgba = EvaluateInputHardBorder(borderConstants.baseConstants, rgba);
            Sampler0.WriteHardBorder(borderConstants.baseConstants, rgba);
            return rgba;
        }
    }
}
