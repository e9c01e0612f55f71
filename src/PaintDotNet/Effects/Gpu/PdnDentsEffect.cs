/*
 * Displaces each pixel by two fractal-noise fields and averages a grid of such displaced samples.
 * Impl builds a two-node graph: an edge-clamping border feeds the pixel shader. On each render
 * Impl reads and clamps the properties and turns them into a noise cell size, a displacement
 * amount, an octave count, a persistence and a combined seed, which it packs into the Shader
 * constants. For each subsample the shader rotates the offset from NoiseCenter by NoiseAngle and
 * scales it into noise cells. It then evaluates two differently seeded fractal noises for the x
 * and y shift and samples the clamped input at the shifted point.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Dents: the image is displaced by two fields of fractal noise (one for x, one for y), as if
/// seen through dented glass.
/// </summary>
public sealed partial class PdnDentsEffect
    : CustomEffect<PdnDentsEffect.Props>
{
    public PdnDentsEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Each spec gives a default and a range. OnPrepareForRender clamps the float and quality
        /// values to the same ranges again, so the shader never sees them out of range.
        /// </summary>
        private static readonly EffectPropertyValueSpec noiseCenterSpec = new(Point2Float.BoxedZero);
        private static readonly EffectPropertyValueSpec scaleSpec = new(100f, 1f, float.MaxValue);
        private static readonly EffectPropertyValueSpec noiseScaleSpec = new(25f, 0f, 200f);
        private static readonly EffectPropertyValueSpec noiseRefractionSpec = new(50f, 0f, 200f);
        private static readonly EffectPropertyValueSpec noiseDetailSpec = new(10f, 0f, 100f);
        private static readonly EffectPropertyValueSpec noiseTurbulenceSpec = new(10f, 0f, 100f);
        private static readonly EffectPropertyValueSpec noiseAngleSpec = new(0f, -180f, 180f);
        /// <summary>
        /// Both seeds span one byte, so with the instance seed shifted up by 8 bits the two occupy
        /// separate bytes of the combined seed while they stay in range.
        /// </summary>
        private static readonly EffectPropertyValueSpec noiseSeedSpec = new(0, 0, 255);
        private static readonly EffectPropertyValueSpec noiseSeedInstanceSpec = new(0, 0, 255);
        /// <summary>
        /// Quality q gives a q by q grid of subsamples per pixel, so 5 costs 25 noise pairs and 25
        /// input samples.
        /// </summary>
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 5);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Dents";

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetDescription() => "Distorts the image as if seen through dented glass.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<Point2Float> NoiseCenter => CreatePoint2FloatAsVector2FloatPropertyAccessor(0, noiseCenterSpec);

        /// <summary>
        /// The size (in pixels) that NoiseScale is relative to: the shorter side of the area.
        /// </summary>
        public EffectPropertyAccessor<float> Scale => CreateFloatPropertyAccessor(1, scaleSpec);

        public EffectPropertyAccessor<float> NoiseScale => CreateFloatPropertyAccessor(2, noiseScaleSpec);

        public EffectPropertyAccessor<float> NoiseRefraction => CreateFloatPropertyAccessor(3, noiseRefractionSpec);

        public EffectPropertyAccessor<float> NoiseDetail => CreateFloatPropertyAccessor(4, noiseDetailSpec);

        public EffectPropertyAccessor<float> NoiseTurbulence => CreateFloatPropertyAccessor(5, noiseTurbulenceSpec);

        public EffectPropertyAccessor<float> NoiseAngle => CreateFloatPropertyAccessor(6, noiseAngleSpec);

        public EffectPropertyAccessor<int> NoiseSeed => CreateInt32PropertyAccessor(7, noiseSeedSpec);

        /// <summary>
        /// A seed of the effect instance, mixed into NoiseSeed.
        /// </summary>
        public EffectPropertyAccessor<int> NoiseSeedInstance => CreateInt32PropertyAccessor(8, noiseSeedInstanceSpec);

        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(9, qualitySpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Graph nodes owned by this Impl, set in OnInitialize and released in Dispose before the
        /// base class.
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
            this.Properties.NoiseCenter.SetValue(Point2Float.Zero);
            this.Properties.Scale.SetValue(100f);
            this.Properties.NoiseScale.SetValue(25f);
            this.Properties.NoiseRefraction.SetValue(50f);
            this.Properties.NoiseDetail.SetValue(10f);
            this.Properties.NoiseTurbulence.SetValue(10f);
            this.Properties.NoiseAngle.SetValue(0f);
            this.Properties.NoiseSeed.SetValue(0);
            this.Properties.NoiseSeedInstance.SetValue(0);
            this.Properties.Quality.SetValue(2);

            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);

            // Displaced samples beyond the image repeat its edge pixels.
            this.border.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);

            // Effect input 0 goes through the border node before reaching shader input 0, so every
            // displaced read, even far off the image, lands on clamped pixels.
            this.TransformGraph.ConnectToEffectInput(0, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            Point2Float center = this.Properties.NoiseCenter.GetValue();
            // Scale is held at 1 or more, which keeps cellSize below positive.
            float scale = Math.Max(this.Properties.Scale.GetValue(), 1f);
            float noiseScale = Math.Clamp(this.Properties.NoiseScale.GetValue(), 0f, 200f);
            float refraction = Math.Clamp(this.Properties.NoiseRefraction.GetValue(), 0f, 200f);
            float detail = Math.Clamp(this.Properties.NoiseDetail.GetValue(), 0f, 100f);
            float turbulence = Math.Clamp(this.Properties.NoiseTurbulence.GetValue(), 0f, 100f);
            // The angle is only converted to radians, not clamped; only its cosine and sine reach
            // the shader, so values wrap naturally.
            float angle = this.Properties.NoiseAngle.GetValue() * (MathF.PI / 180f);
            int seed = this.Properties.NoiseSeed.GetValue();
            int seedInstance = this.Properties.NoiseSeedInstance.GetValue();
            int quality = Math.Clamp(this.Properties.Quality.GetValue(), 1, 5);

            // At NoiseScale 100 a noise cell is a quarter of the shorter side; at 25 it is 1/16.
            float cellSize = Math.Max(scale * noiseScale / 400f, 0.5f);

            // Constants are rebuilt on every render. With defaults, invCellSize is 0.16 and amount
            // is 6.25 * 50 / 100 = 3.125 pixels. Octaves are 1 + 10 / 10 = 2, within a range of 1
            // to 11. Persistence is 0.3 + 0.1 * 0.6 = 0.36, within 0.3 to 0.9, and the seed is (0
            // << 8) ^ 0 = 0.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new float2(center.X, center.Y),
                new float2(MathF.Cos(angle), MathF.Sin(angle)),
                1f / cellSize,
                cellSize * refraction / 100f,
                1 + (int)(detail / 10f),
                0.3f + (turbulence / 100f * 0.6f),
                ((uint)seedInstance << 8) ^ (uint)seed,
                quality));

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
        private readonly float2 center;
        private readonly float2 cosSin;
        private readonly float invCellSize;
        private readonly float amount;
        private readonly int octaves;
        private readonly float persistence;
        private readonly uint seed;
        private readonly int quality;

        public Shader(float2 center, float2 cosSin, float invCellSize, float amount, int octaves, float persistence, uint seed, int quality)
        {
            this.center = center;
            this.cosSin = cosSin;
            this.invCellSize = invCellSize;
            this.amount = amount;
            this.octaves = octaves;
            this.persistence = persistence;
            this.seed = seed;
            this.quality = quality;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            // Scene positions are pixel centres. Subtracting half a pixel moves to the corner, so
            // the subsample offsets (x + 0.5) * step tile the pixel evenly, for example 0.25 and
            // 0.75 at quality 2.
            float2 position = D2D.GetScenePosition().XY - new float2(0.5f, 0.5f);
            float4 sum = float4.Zero;
            float step = 1f / quality;

            for (int y = 0; y < this.quality; ++y)
            {
                for (int x = 0; x < this.quality; ++x)
                {
                    float2 sample = position + (new float2(x + 0.5f, y + 0.5f) * step);
                    float2 d = sample - this.center;
                    // Rotates the offset from center by the noise angle (cosSin holds its cosine
                    // and sine) and scales it into cell units, so the noise pattern turns about
                    // NoiseCenter.
                    float2 q = new float2(d.X * this.cosSin.X + d.Y * this.cosSin.Y, -d.X * this.cosSin.Y + d.Y * this.cosSin.X) * this.invCellSize;

                    // Two unrelated noise fields (other seeds) move x and y by up to half the amount
                    // either way.
                    float dx = HlslValueNoise.Fractal(this.seed, q, this.octaves, this.persistence) - 0.5f;
                    // The fixed XOR derives the second seed from the first, so both fields still
                    // change together with NoiseSeed.
                    float dy = HlslValueNoise.Fractal(this.seed ^ 0x9E3779B9u, q, this.octaves, this.persistence) - 0.5f;

                    // Input 0 is complex, so reads away from the current pixel are allowed. Its
                    // linear filter blends the fractional positions the displacement produces.
                    sum += D2D.SampleInputAtPosition(0, sample + (new float2(dx, dy) * this.amount));
                }
            }

            // Each subsample weighs step squared, for example 1/4 at quality 2, so the weights sum
            // to 1 and the result is the plain mean.
            return sum * (step * step);
        }
    }
}
