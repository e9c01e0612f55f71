/*
 * Replaces each pixel with the mean of input samples taken at pseudo-random directions and
 * distances around it. Impl connects an edge-clamping border to the pixel shader. Each render
 * clamps the radii, exponent and quality, orders the radii so min is never above max, and combines
 * the two seeds. These go into the Shader constants with four samples per quality step. The shader
 * seeds a random state from that seed and the pixel's position, then draws an angle and a distance
 * for each sample, with the distance shaped by GetScatterDistance.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Frosted glass: every pixel is the mean of samples scattered at random around it, at distances
/// between the minimum and maximum scatter radius.
/// </summary>
public sealed partial class PdnFrostedGlassEffect
    : CustomEffect<PdnFrostedGlassEffect.Props>
{
    public PdnFrostedGlassEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec minScatterRadiusSpec = new(0f, 0f, 200f);
        private static readonly EffectPropertyValueSpec maxScatterRadiusSpec = new(3f, 0f, 200f);
        private static readonly EffectPropertyValueSpec diffusionExponentSpec = new(1f, 0f, 10f);
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 8);
        /// <summary>
        /// Seed takes any non-negative int while SeedInstance stays within 0 to 255. They are
        /// combined with SeedInstance shifted into the top byte.
        /// </summary>
        private static readonly EffectPropertyValueSpec seedSpec = new(0, 0, int.MaxValue);
        private static readonly EffectPropertyValueSpec seedInstanceSpec = new(0, 0, 255);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Frosted Glass";

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetDescription() => "Scatters the pixels, as if the image were seen through frosted glass.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> MinScatterRadius => CreateFloatPropertyAccessor(0, minScatterRadiusSpec);

        public EffectPropertyAccessor<float> MaxScatterRadius => CreateFloatPropertyAccessor(1, maxScatterRadiusSpec);

        /// <summary>
        /// The scatter distance is min + (max - min) * u^DiffusionExponent for a uniform u, so
        /// exponents above 1 keep most samples near the minimum.
        /// </summary>
        public EffectPropertyAccessor<float> DiffusionExponent => CreateFloatPropertyAccessor(2, diffusionExponentSpec);

        /// <summary>
        /// Quality q takes 4q samples per pixel.
        /// </summary>
        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(3, qualitySpec);

        public EffectPropertyAccessor<int> Seed => CreateInt32PropertyAccessor(4, seedSpec);

        public EffectPropertyAccessor<int> SeedInstance => CreateInt32PropertyAccessor(5, seedInstanceSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Graph nodes owned by this Impl, created in OnInitialize and released in Dispose before
        /// the base class.
        /// </summary>
        private EffectTransform<BorderEffect2>? border;
        private EffectTransform<PixelShaderEffect<Shader>>? shader;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.shader, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.MinScatterRadius.SetValue(0f);
            this.Properties.MaxScatterRadius.SetValue(3f);
            this.Properties.DiffusionExponent.SetValue(1f);
            this.Properties.Quality.SetValue(2);
            this.Properties.Seed.SetValue(0);
            this.Properties.SeedInstance.SetValue(0);

            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);

            // Samples scattered past the image repeat its edge pixels.
            this.border.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);

            this.TransformGraph.ConnectToEffectInput(0, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float minRadius = Math.Clamp(this.Properties.MinScatterRadius.GetValue(), 0f, 200f);
            float maxRadius = Math.Clamp(this.Properties.MaxScatterRadius.GetValue(), 0f, 200f);
            float exponent = Math.Clamp(this.Properties.DiffusionExponent.GetValue(), 0f, 10f);
            int quality = Math.Clamp(this.Properties.Quality.GetValue(), 1, 8);
            // Example: SeedInstance 1 and Seed 5 give (1 << 24) ^ 5 = 16777221.
            uint seed = ((uint)this.Properties.SeedInstance.GetValue() << 24) ^ (uint)this.Properties.Seed.GetValue();

            // Math.Min and Math.Max swap the radii if MinScatterRadius was set above
            // MaxScatterRadius, so the shader always gets min no larger than max. Quality 2
            // becomes 8 samples.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                Math.Min(minRadius, maxRadius),
                Math.Max(minRadius, maxRadius),
                exponent,
                quality * 4,
                seed));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipLinear)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        private readonly float minRadius;
        private readonly float maxRadius;
        private readonly float exponent;
        private readonly int sampleCount;
        private readonly uint seed;

        public Shader(float minRadius, float maxRadius, float exponent, int sampleCount, uint seed)
        {
            this.minRadius = minRadius;
            this.maxRadius = maxRadius;
            this.exponent = exponent;
            this.sampleCount = sampleCount;
            this.seed = seed;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// The scatter distance for the uniform draw <paramref name="u"/> (0 to 1).
        /// </summary>
        internal static float GetScatterDistance(float u, float minRadius, float maxRadius, float exponent)
        {
            // Worked example: min 0 and max 3 with u 0.5 give 1.5 at exponent 1 and 0.75 at
            // exponent 2. With a positive exponent, u at 0 or 1 gives exactly min or max.
            return minRadius + ((maxRadius - minRadius) * Hlsl.Pow(u, exponent));
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY;
            // The state depends only on the seed and the position, so re-rendering with the same
            // seed draws the same samples for each pixel.
            uint state = HlslRandom.PcgInitializedSeed(this.seed, position);
            float4 sum = float4.Zero;

            for (int i = 0; i < this.sampleCount; ++i)
            {
                // Each sample takes two draws from the state, one for direction over a full turn
                // and one for distance. The order of draws fixes which number goes to which.
                float angle = HlslRandom.PcgNextFloat(ref state) * 6.2831853f;
                float distance = GetScatterDistance(HlslRandom.PcgNextFloat(ref state), this.minRadius, this.maxRadius, this.exponent);
                // The direction is uniform over the circle, so y needs no flip here. Linear
                // filtering blends fractional positions, and samples past the image read clamped
                // edge pixels.
                sum += D2D.SampleInputAtPosition(0, position + (new float2(Hlsl.Cos(angle), Hlsl.Sin(angle)) * distance));
            }

            // sampleCount is at least 4, so the mean never divides by zero. With both radii 0,
            // every sample is the pixel itself and the output equals the input.
            return sum / sampleCount;
        }
    }
}
