/*
 * Wraps AddNoiseShader as a Direct2D custom effect. Props declares the four settings with their
 * defaults and ranges. Impl applies those defaults, puts the shader as the single node of the
 * transform graph, and before each render clamps the settings and writes them into the shader's
 * constants. The shader then works per pixel from only its input colour, its scene position and
 * those constants, so a pixel's result never depends on its neighbours.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Adds noise to straight-alpha colour. Each pixel is touched with the probability Coverage
/// (0 to 1); a touched pixel gets a grey offset and an offset for each channel, bell-shaped
/// (the sum of three uniform draws) and scaled by Intensity (0 to 1), mixed by ColorSaturation
/// (0 to 4: 0 grey noise only, 1 each channel its own). The draws come from a hash of the pixel's
/// position and Seed, so the same seed gives the same noise. Alpha is kept.
/// </summary>
public sealed partial class PdnAddNoiseEffect
    : CustomEffect<PdnAddNoiseEffect.Props>
{
    public PdnAddNoiseEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        /// <summary>
        /// Each spec gives the default, minimum and maximum; Intensity starts at 0.64 within 0..1.
        /// </summary>
        private static readonly EffectPropertyValueSpec intensitySpec = new(0.64f, 0.0f, 1.0f);

        private static readonly EffectPropertyValueSpec colorSaturationSpec = new(1.0f, 0.0f, 4.0f);

        private static readonly EffectPropertyValueSpec coverageSpec = new(1.0f, 0.0f, 1.0f);

        /// <summary>
        /// Seed has only a default of 0, with no range.
        /// </summary>
        private static readonly EffectPropertyValueSpec seedSpec = new(0u);

        protected internal override string GetDisplayName() => "Add Noise";
        protected internal override string GetCategory() => EffectCategories.Filter;
        protected internal override string GetDescription() => "Adds random noise to an image.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Intensity => CreateFloatPropertyAccessor(0, intensitySpec);

        public EffectPropertyAccessor<float> ColorSaturation => CreateFloatPropertyAccessor(1, colorSaturationSpec);

        public EffectPropertyAccessor<float> Coverage => CreateFloatPropertyAccessor(2, coverageSpec);

        public EffectPropertyAccessor<uint> Seed => CreateUInt32PropertyAccessor(3, seedSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The single node of the transform graph. It is created in OnInitialize and freed in
        /// Dispose.
        /// </summary>
        private PixelShaderTransform<AddNoiseShader>? transform;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // These are the same defaults as the specs above, written when the effect is
            // initialised.
            this.Properties.Intensity.SetValue(0.64f);
            this.Properties.ColorSaturation.SetValue(1.0f);
            this.Properties.Coverage.SetValue(1.0f);
            this.Properties.Seed.SetValue(0u);

            this.transform = new PixelShaderTransform<AddNoiseShader>(this.EffectContext);
            // With a single node, the shader takes the effect's input and its result is the
            // effect's output.
            this.TransformGraph.SetSingleTransformNode(this.transform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // The clamps repeat the spec ranges, so the shader never gets a value outside them; a
            // ColorSaturation of 5 is sent as 4. The seed is passed unchanged.
            this.transform!.SetConstants(new AddNoiseShader(
                Math.Clamp(this.Properties.Intensity.GetValue(), 0.0f, 1.0f),
                Math.Clamp(this.Properties.ColorSaturation.GetValue(), 0.0f, 4.0f),
                Math.Clamp(this.Properties.Coverage.GetValue(), 0.0f, 1.0f),
                this.Properties.Seed.GetValue()));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct AddNoiseShader
        : IPixelShader<AddNoiseShader>
    {
        private readonly float intensity;
        private readonly float colorSaturation;
        private readonly float coverage;
        private readonly uint seed;

        public AddNoiseShader(float intensity, float colorSaturation, float coverage, uint seed)
        {
            this.intensity = intensity;
            this.colorSaturation = colorSaturation;
            this.coverage = coverage;
            this.seed = seed;
        }

        static IPixelShaderTransformImpl IPixelShader<AddNoiseShader>.CreateTransform(in AddNoiseShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// A bell-shaped draw in -1..1 from the next three uniform draws of the state.
        /// </summary>
        private static float NextBell(ref uint state)
        {
            float a = HlslRandom.PcgNextFloat(ref state);
            float b = HlslRandom.PcgNextFloat(ref state);
            float c = HlslRandom.PcgNextFloat(ref state);
            // Three draws in 0..1 sum to 0..3, most often near 1.5. Subtracting 1.5 and dividing
            // by 1.5 maps that to -1..1. For example, 0.2, 0.5 and 0.8 sum to 1.5 and give 0.
            return ((a + b + c) - 1.5f) / 1.5f;
        }

        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);

            // The stream is seeded from Seed and the pixel's scene position. Each pixel therefore
            // gets its own draws, and they repeat on every render, so separate tiles and redraws
            // agree.
            uint state = HlslRandom.PcgInitializedSeed(this.seed, D2D.GetScenePosition().XY);
            // The first draw decides coverage. With Coverage 0.3, a pixel is changed only when
            // this draw falls below 0.3; otherwise the input comes back untouched.
            if (HlslRandom.PcgNextFloat(ref state) >= this.coverage)
            {
                return input;
            }

            // The draws must keep this order (coverage, grey, then red, green and blue). Each one
            // advances the state, so reordering them would change the noise for a given seed.
            float grey = NextBell(ref state);
            Float3 perChannel = new Float3(NextBell(ref state), NextBell(ref state), NextBell(ref state));
            // ColorSaturation moves from the grey offset towards each channel's own value: 0 gives
            // grey alone, 1 gives the per-channel values, and above 1 pushes past them. For
            // example, grey 0.2, red 0.6 and saturation 0.5 give 0.2 + 0.2 = 0.4, and times
            // Intensity 0.64 that is 0.256.
            Float3 noise = (grey + ((perChannel - grey) * this.colorSaturation)) * this.intensity;

            // Saturate clips the shifted colour to 0..1; alpha is carried over from the input.
            return new Float4(Hlsl.Saturate(input.RGB + noise), input.A);
        }
    }
}
