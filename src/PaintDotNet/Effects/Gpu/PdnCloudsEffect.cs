/*
 * Generates clouds as a Direct2D custom effect with no input. Props holds the size, the two
 * colours, the scale, the roughness, the seed and the alpha mode. Before each render, Impl clamps
 * these, works out the number of noise layers from the scale and packs everything into the
 * constants of a single pixel shader node. The shader computes fractal noise at each scene
 * position and blends Color1 to Color2 by it. The shader's transform limits the output to the Size
 * rectangle from the origin.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Clouds: an image of Size filled with fractal noise, blended from Color1 (where the noise is
/// low) to Color2 (where it is high). It has no input.
/// </summary>
public sealed partial class PdnCloudsEffect
    : CustomEffect<PdnCloudsEffect.Props>
{
    public PdnCloudsEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Colour defaults are opaque black for Color1 and opaque white for Color2, so the default
        /// clouds are grey.
        /// </summary>
        private static readonly EffectPropertyValueSpec color1Spec = new(new ColorRgba128Float(0f, 0f, 0f, 1f));
        private static readonly EffectPropertyValueSpec color2Spec = new(new ColorRgba128Float(1f, 1f, 1f, 1f));
        private static readonly EffectPropertyValueSpec scaleSpec = new(250f, 2f, 1000f);
        private static readonly EffectPropertyValueSpec powerSpec = new(0.5f, 0f, 1f);
        /// <summary>
        /// Seed is an integer from 0 to 255; it reaches the shader cast to uint.
        /// </summary>
        private static readonly EffectPropertyValueSpec seedSpec = new(0, 0, 255);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnCloudsAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Clouds";

        protected internal override string GetCategory() => EffectCategories.Source;

        protected internal override string GetDescription() => "Renders clouds of fractal noise between two colours.";

        /// <summary>
        /// The size of the image made, from (0, 0).
        /// </summary>
        public EffectPropertyAccessor<SizeInt32> Size => CreateValueAsBlobPropertyAccessor<SizeInt32>(0);

        public EffectPropertyAccessor<ColorRgba128Float> Color1 => CreateColorRgba128FloatAsVector4FloatPropertyAccessor(1, color1Spec);

        public EffectPropertyAccessor<ColorRgba128Float> Color2 => CreateColorRgba128FloatAsVector4FloatPropertyAccessor(2, color2Spec);

        /// <summary>
        /// The size (in pixels) of the largest clouds.
        /// </summary>
        public EffectPropertyAccessor<float> Scale => CreateFloatPropertyAccessor(3, scaleSpec);

        /// <summary>
        /// The roughness: each finer layer of noise counts Power times the one before.
        /// </summary>
        public EffectPropertyAccessor<float> Power => CreateFloatPropertyAccessor(4, powerSpec);

        public EffectPropertyAccessor<int> Seed => CreateInt32PropertyAccessor(5, seedSpec);

        public EffectPropertyAccessor<PdnCloudsAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnCloudsAlphaMode>(6, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The only node of the graph. It is created in OnInitialize and freed in Dispose.
        /// </summary>
        private EffectTransform<PixelShaderEffect<Shader>>? shader;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.shader, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Size starts at 0 × 0, which gives an empty output rectangle until a caller sets a
            // real size.
            this.Properties.Size.SetValue(new SizeInt32(0, 0));
            this.Properties.Color1.SetValue(new ColorRgba128Float(0f, 0f, 0f, 1f));
            this.Properties.Color2.SetValue(new ColorRgba128Float(1f, 1f, 1f, 1f));
            this.Properties.Scale.SetValue(250f);
            this.Properties.Power.SetValue(0.5f);
            this.Properties.Seed.SetValue(0);
            this.Properties.AlphaMode.SetValue(PdnCloudsAlphaMode.Premultiplied);

            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            // With no input to connect, the shader alone forms the graph and its output is the
            // effect's output.
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            SizeInt32 size = this.Properties.Size.GetValue();
            ColorRgba128Float color1 = this.Properties.Color1.GetValue();
            ColorRgba128Float color2 = this.Properties.Color2.GetValue();
            // Clamped to the spec ranges: Scale to 2..1000 and Power to 0..1.
            float scale = Math.Clamp(this.Properties.Scale.GetValue(), 2f, 1000f);
            float power = Math.Clamp(this.Properties.Power.GetValue(), 0f, 1f);
            int seed = this.Properties.Seed.GetValue();
            // Straight output skips the premultiply step in the shader; every other mode sends 1.
            bool straight = this.Properties.AlphaMode.GetValue() == PdnCloudsAlphaMode.Straight;

            // Layers are added until the finest is about a pixel across.
            int octaves = Math.Clamp((int)MathF.Ceiling(MathF.Log2(scale)), 1, 12);

            // Scale 250 gives ceil(log2 250) = ceil(7.97) = 8 layers, scale 2 gives 1 and scale
            // 1000 gives 10. The shader receives 1/scale, so it multiplies rather than divides to
            // reach noise coordinates. Negative widths or heights are sent as 0.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new int2(Math.Max(size.Width, 0), Math.Max(size.Height, 0)),
                new float4(color1.R, color1.G, color1.B, color1.A),
                new float4(color2.R, color2.G, color2.B, color2.A),
                1f / scale,
                octaves,
                power,
                (uint)seed,
                straight ? 0 : 1));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(0)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        /// <summary>
        /// Used only by CreateTransform to bound the output; Execute never reads it.
        /// </summary>
        private readonly int2 size;
        private readonly float4 color1;
        private readonly float4 color2;
        private readonly float invScale;
        private readonly int octaves;
        private readonly float power;
        private readonly uint seed;
        private readonly int premultiply;

        public Shader(int2 size, float4 color1, float4 color2, float invScale, int octaves, float power, uint seed, int premultiply)
        {
            this.size = size;
            this.color1 = color1;
            this.color2 = color2;
            this.invScale = invScale;
            this.octaves = octaves;
            this.power = power;
            this.seed = seed;
            this.premultiply = premultiply;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            // Only pixels inside Size, starting at (0, 0), are produced, which gives the otherwise
            // endless noise its edges.
            return PixelShaderTransforms.CreateOutputOnly(in shader, new RectInt32(0, 0, shader.size.X, shader.size.Y));
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY;
            // Positions are scaled into units of the largest cloud; at scale 250, pixel 500 lands
            // at noise coordinate 2.
            float n = HlslValueNoise.Fractal(this.seed, position * this.invScale, this.octaves, this.power);
            // Lerp gives color1 at n = 0 and color2 at n = 1. With the default colours, n = 0.25
            // gives (0.25, 0.25, 0.25, 1).
            float4 color = Hlsl.Lerp(this.color1, this.color2, n);
            // When premultiplying, RGB is multiplied by the blended alpha. For example, (1, 0, 0,
            // 0.5) becomes (0.5, 0, 0, 0.5).
            return this.premultiply != 0 ? new float4(color.RGB * color.A, color.A) : color;
        }
    }
}
