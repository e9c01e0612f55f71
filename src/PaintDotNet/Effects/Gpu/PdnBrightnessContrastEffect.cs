/*
 * Wraps BrightnessContrastShader as a Direct2D custom effect. Props exposes brightness, contrast,
 * the input's alpha mode and whether it is linear. Before each render, Impl clamps the settings,
 * turns contrast into a single gain and passes the two modes as flags in the shader's constants.
 * Per pixel, the shader undoes premultiplication, encodes linear input to sRGB, applies gain and
 * brightness, then reverses those two steps in the opposite order.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Brightness and contrast on the GPU. Brightness (-1 to 1) is added to each colour channel;
/// contrast (-1 to 1) scales the channels about mid-grey, flattening them to grey at -1 and
/// towards a hard threshold as it nears 1. The adjustment works on sRGB-encoded values: linear
/// input (InputGamma Linear) is encoded before it and decoded after it. Alpha is kept.
/// </summary>
public sealed partial class PdnBrightnessContrastEffect
    : CustomEffect<PdnBrightnessContrastEffect.Props>
{
    public PdnBrightnessContrastEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        private static readonly EffectPropertyValueSpec brightnessSpec = new(0.0f, -1.0f, 1.0f);

        private static readonly EffectPropertyValueSpec contrastSpec = new(0.0f, -1.0f, 1.0f);

        /// <summary>
        /// Enum specs carry only a default, so unless set otherwise the input is taken as
        /// premultiplied and sRGB-encoded.
        /// </summary>
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnBrightnessContrastAlphaMode.Premultiplied, null, null);

        private static readonly EffectPropertyValueSpec inputGammaSpec = new(PdnBrightnessContrastInputGamma.Srgb, null, null);

        protected internal override string GetDisplayName() => "Brightness / Contrast";
        protected internal override string GetCategory() => EffectCategories.Color;
        protected internal override string GetDescription() => "Adjusts the brightness and contrast of an image.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Brightness => CreateFloatPropertyAccessor(0, brightnessSpec);

        public EffectPropertyAccessor<float> Contrast => CreateFloatPropertyAccessor(1, contrastSpec);

        public EffectPropertyAccessor<PdnBrightnessContrastAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnBrightnessContrastAlphaMode>(2, alphaModeSpec);

        public EffectPropertyAccessor<PdnBrightnessContrastInputGamma> InputGamma => CreateEnumPropertyAccessor<PdnBrightnessContrastInputGamma>(3, inputGammaSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The single node of the transform graph. It is created in OnInitialize and freed in
        /// Dispose.
        /// </summary>
        private PixelShaderTransform<BrightnessContrastShader>? transform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // These restate the spec defaults, which leave the image as it is: brightness 0 and
            // contrast 0, which gives a gain of 1.
            this.Properties.Brightness.SetValue(0.0f);
            this.Properties.Contrast.SetValue(0.0f);
            this.Properties.AlphaMode.SetValue(PdnBrightnessContrastAlphaMode.Premultiplied);
            this.Properties.InputGamma.SetValue(PdnBrightnessContrastInputGamma.Srgb);

            this.transform = new PixelShaderTransform<BrightnessContrastShader>(this.EffectContext);
            // With a single node, the shader takes the effect's input and its result is the
            // effect's output.
            this.TransformGraph.SetSingleTransformNode(this.transform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Clamped again here so the gain formula below only ever sees -1..1.
            float brightness = Math.Clamp(this.Properties.Brightness.GetValue(), -1.0f, 1.0f);
            float contrast = Math.Clamp(this.Properties.Contrast.GetValue(), -1.0f, 1.0f);

            // Gain about mid-grey: 1 + contrast below zero (0 at -1), 1 / (1 - contrast) above it,
            // capped so that 1 gives a steep step rather than a division by zero.
            float gain = contrast < 0.0f
                ? 1.0f + contrast
                : 1.0f / Math.Max(1.0f - contrast, 1.0f / 256.0f);

            // Only the gain reaches the shader, never contrast itself. Contrast -0.5 gives a gain
            // of 0.5 and 0.5 gives 2. At 1, the 1/256 floor turns the divisor into 1/256 and the
            // gain into 256.
            this.transform!.SetConstants(new BrightnessContrastShader(
                brightness,
                gain,
                this.Properties.AlphaMode.GetValue() == PdnBrightnessContrastAlphaMode.Premultiplied,
                this.Properties.InputGamma.GetValue() == PdnBrightnessContrastInputGamma.Linear));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct BrightnessContrastShader
        : IPixelShader<BrightnessContrastShader>
    {
        private readonly float brightness;
        private readonly float gain;
        /// <summary>
        /// True when AlphaMode is Premultiplied; alpha is then divided out before the adjustment
        /// and multiplied back after it.
        /// </summary>
        private readonly bool isPremultiplied;
        /// <summary>
        /// True when InputGamma is Linear; the colour is then encoded to sRGB around the
        /// adjustment.
        /// </summary>
        private readonly bool isLinear;

        public BrightnessContrastShader(float brightness, float gain, bool isPremultiplied, bool isLinear)
        {
            this.brightness = brightness;
            this.gain = gain;
            this.isPremultiplied = isPremultiplied;
            this.isLinear = isLinear;
        }

        static IPixelShaderTransformImpl IPixelShader<BrightnessContrastShader>.CreateTransform(in BrightnessContrastShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);
            float alpha = input.A;

            // Traced for one channel: 0.7 with gain 2 and brightness 0.1 gives (0.2 × 2) + 0.5 +
            // 0.1 = 1.0. With gain 0.5 it gives 0.1 + 0.5 + 0.1 = 0.7.
            Float3 color = input.RGB;
            if (this.isPremultiplied)
            {
                // Dividing by alpha recovers the straight colour. A fully transparent pixel has
                // none to recover, so it becomes black and stays 0 when alpha is multiplied back.
                color = alpha > 0.0f ? color / alpha : (Float3)0.0f;
            }

            if (this.isLinear)
            {
                // Encoding first puts the 0.5 pivot below on sRGB mid-grey rather than on linear
                // 0.5.
                color = HlslHelpers.LinearToSrgb(color);
            }

            // Mid-grey stays put under any contrast; brightness then shifts every channel.
            color = Hlsl.Saturate(((color - 0.5f) * this.gain) + 0.5f + this.brightness);

            // Decoding comes after the clamp, so it always receives values in 0..1.
            if (this.isLinear)
            {
                color = HlslHelpers.SrgbToLinear(color);
            }

            if (this.isPremultiplied)
            {
                // Multiplying alpha back returns the colour in the premultiplied form it arrived
                // in.
                color *= alpha;
            }

            return new Float4(color, alpha);
        }
    }
}
