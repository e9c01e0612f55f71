/*
 * Paints an input image as round dots on a background colour. The Impl builds a four-node chain
 * (alpha conversion, clamping border, pixel shader, alpha conversion). Before each render it
 * clamps the properties into shader constants and halves CellFill into a base radius. For each
 * pixel the shader divides the plane into square cells from Center and rebuilds the dots of its
 * own cell and the eight around it from the seed and each cell's coordinates. It paints those dots
 * over the background with antialiased rims, and the pixel keeps the input's own alpha.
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
/// Pointillism: the image painted as round dots on a background, one dot per cell of a CellSize
/// grid, placed at random within its cell and coloured from the image under it (with some
/// random colour); darker dots are larger, as ToneResponse says.
/// </summary>
public sealed partial class PdnPointillismEffect
    : CustomEffect<PdnPointillismEffect.Props>
{
    public PdnPointillismEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Each spec holds the default, minimum and maximum; OnPrepareForRender clamps the float
        /// properties to the same ranges before use.
        /// </summary>
        private static readonly EffectPropertyValueSpec cellSizeSpec = new(12f, 3f, 64f);
        private static readonly EffectPropertyValueSpec cellFillSpec = new(1.41f, 0.1f, 2f);
        private static readonly EffectPropertyValueSpec toneResponseSpec = new(1f, 0f, 1f);
        private static readonly EffectPropertyValueSpec placementJitterSpec = new(1f, 0f, 1f);
        private static readonly EffectPropertyValueSpec colorJitterSpec = new(0.25f, 0f, 1f);
        private static readonly EffectPropertyValueSpec centerSpec = new(Point2Float.BoxedZero);
        private static readonly EffectPropertyValueSpec backgroundColorSpec = new(new ColorRgba128Float(1f, 1f, 1f, 1f));
        private static readonly EffectPropertyValueSpec seedSpec = new(0u);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnPointillismAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Pointillism";

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetDescription() => "Paints the image as dots of colour on a background.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> CellSize => CreateFloatPropertyAccessor(0, cellSizeSpec);

        /// <summary>
        /// A dot's diameter as a share of the cell size (above 1 the dots overlap).
        /// </summary>
        public EffectPropertyAccessor<float> CellFill => CreateFloatPropertyAccessor(1, cellFillSpec);

        /// <summary>
        /// How much a dot shrinks with the lightness under it (0: not at all).
        /// </summary>
        public EffectPropertyAccessor<float> ToneResponse => CreateFloatPropertyAccessor(2, toneResponseSpec);

        /// <summary>
        /// At 0 every dot sits at its cell's centre; larger values scale the dot's random offset
        /// from there.
        /// </summary>
        public EffectPropertyAccessor<float> PlacementJitter => CreateFloatPropertyAccessor(3, placementJitterSpec);

        /// <summary>
        /// Scales the random shift added to each channel of a dot's colour.
        /// </summary>
        public EffectPropertyAccessor<float> ColorJitter => CreateFloatPropertyAccessor(4, colorJitterSpec);

        /// <summary>
        /// Origin of the cell grid; moving it shifts every dot.
        /// </summary>
        public EffectPropertyAccessor<Point2Float> Center => CreatePoint2FloatAsVector2FloatPropertyAccessor(5, centerSpec);

        public EffectPropertyAccessor<ColorRgba128Float> BackgroundColor => CreateColorRgba128FloatAsVector4FloatPropertyAccessor(6, backgroundColorSpec);

        /// <summary>
        /// The same seed and settings give the same dots, since each cell's random values depend
        /// only on the seed and the cell.
        /// </summary>
        public EffectPropertyAccessor<uint> Seed => CreateUInt32PropertyAccessor(7, seedSpec);

        /// <summary>
        /// The colour context of the input (and of BackgroundColor); the dots are painted in the
        /// input's encoded values.
        /// </summary>
        public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext => CreateColorContextPropertyAccessor(8);

        public EffectPropertyAccessor<PdnPointillismAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnPointillismAlphaMode>(9, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private EffectTransform<BorderEffect2>? border;
        private EffectTransform<PixelShaderEffect<Shader>>? shader;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.convertInputAlpha, disposing);
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.shader, disposing);
            DisposableUtil.Free(ref this.convertOutputAlpha, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.CellSize.SetValue(12f);
            this.Properties.CellFill.SetValue(1.41f);
            this.Properties.ToneResponse.SetValue(1f);
            this.Properties.PlacementJitter.SetValue(1f);
            this.Properties.ColorJitter.SetValue(0.25f);
            this.Properties.Center.SetValue(Point2Float.Zero);
            this.Properties.BackgroundColor.SetValue(new ColorRgba128Float(1f, 1f, 1f, 1f));
            this.Properties.Seed.SetValue(0u);
            this.Properties.InputColorContext.SetValue(null);
            this.Properties.AlphaMode.SetValue(PdnPointillismAlphaMode.Premultiplied);

            // The chain is built once here; OnPrepareForRender only changes the nodes' settings
            // and the shader constants.
            this.convertInputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);
            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.convertOutputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);

            // Dots placed past the image take the nearest edge pixel's colour.
            this.border.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);

            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha, 0);
            this.TransformGraph.SetOutputNode(this.convertOutputAlpha);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float cellSize = Math.Clamp(this.Properties.CellSize.GetValue(), 3f, 64f);
            float cellFill = Math.Clamp(this.Properties.CellFill.GetValue(), 0.1f, 2f);
            float toneResponse = Math.Clamp(this.Properties.ToneResponse.GetValue(), 0f, 1f);
            float jitter = Math.Clamp(this.Properties.PlacementJitter.GetValue(), 0f, 1f);
            float colorJitter = Math.Clamp(this.Properties.ColorJitter.GetValue(), 0f, 1f);
            Point2Float center = this.Properties.Center.GetValue();
            ColorRgba128Float background = this.Properties.BackgroundColor.GetValue();
            uint seed = this.Properties.Seed.GetValue();
            bool straight = this.Properties.AlphaMode.GetValue() == PdnPointillismAlphaMode.Straight;

            // The dots are painted with straight colours.
            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.PremultipliedToStraight);
            // In premultiplied mode the input is unpremultiplied before the shader and the result
            // premultiplied after it; straight input already has the form the shader uses, so both
            // nodes pass through.
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.StraightToPremultiplied);

            // CellFill is a diameter in cells, so half of it is the radius; the shader paints only
            // the background's RGB.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                cellSize,
                new float2(center.X, center.Y),
                jitter,
                cellFill * 0.5f,
                toneResponse,
                colorJitter,
                new float4(background.R, background.G, background.B, background.A),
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
        private readonly float cellSize;
        private readonly float2 center;
        private readonly float jitter;
        private readonly float baseRadius;
        private readonly float toneResponse;
        private readonly float colorJitter;
        private readonly float4 background;
        private readonly uint seed;

        public Shader(float cellSize, float2 center, float jitter, float baseRadius, float toneResponse, float colorJitter, float4 background, uint seed)
        {
            this.cellSize = cellSize;
            this.center = center;
            this.jitter = jitter;
            this.baseRadius = baseRadius;
            this.toneResponse = toneResponse;
            this.colorJitter = colorJitter;
            this.background = background;
            this.seed = seed;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// A dot's radius (in cells) over a colour of luma <paramref name="luma"/>: the base radius
        /// for black, shrinking towards light colours as far as the tone response says.
        /// </summary>
        internal static float GetDotRadius(float luma, float baseRadius, float toneResponse)
        {
            // Example: CellFill 1.41 gives a base radius of 0.705 cells; luma 0.75 with tone
            // response 1 gives 0.705 × √0.25 ≈ 0.35 cells, and white gives 0. With tone response 0
            // every dot keeps the base radius, and the square root makes dots shrink slowly for
            // dark tones and fast near white.
            return baseRadius * Hlsl.Lerp(1f, Hlsl.Sqrt(Hlsl.Saturate(1f - luma)), toneResponse);
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY;
            // q is the position in cell units measured from Center, so floor(q) names the cell
            // holding the pixel; sampling at a dot's centre undoes this mapping.
            float2 q = (position - this.center) / this.cellSize;
            float2 cell = Hlsl.Floor(q);
            float3 color = this.background.RGB;

            // The dots of the 3 x 3 cells around, in a fixed order so that overlaps agree.
            for (int y = -1; y <= 1; ++y)
            {
                for (int x = -1; x <= 1; ++x)
                {
                    float2 other = cell + new float2(x, y);
                    // The generator state comes from the seed and the cell alone, so every pixel
                    // that visits this cell rebuilds the same dot; the draws must keep their order
                    // (two for the offset, then three for the colour noise) or the pattern for a
                    // seed changes.
                    uint state = HlslRandom.PcgInitializedSeed(this.seed, other);
                    float2 offset = new float2(HlslRandom.PcgNextFloat(ref state), HlslRandom.PcgNextFloat(ref state)) - new float2(0.5f, 0.5f);
                    // The dot's centre in cell units: the cell's middle plus the random offset
                    // scaled by jitter.
                    float2 dot = other + new float2(0.5f, 0.5f) + (offset * this.jitter);

                    // The colour is read once at the dot's centre in scene pixels, not at this
                    // pixel, so each dot is flat.
                    float3 dotColor = D2D.SampleInputAtPosition(0, (dot * this.cellSize) + this.center).RGB;
                    // Noise centred on 0, scaled by colorJitter and clamped to 0..1 per channel.
                    float3 noise = new float3(HlslRandom.PcgNextFloat(ref state), HlslRandom.PcgNextFloat(ref state), HlslRandom.PcgNextFloat(ref state)) - new float3(0.5f, 0.5f, 0.5f);
                    dotColor = Hlsl.Saturate(dotColor + (noise * this.colorJitter));

                    // Rec. 601 luma weights; because the jittered colour sets the size, colour
                    // noise also changes the dot's radius.
                    float luma = Hlsl.Dot(dotColor, new float3(0.299f, 0.587f, 0.114f));
                    float radius = GetDotRadius(luma, this.baseRadius, this.toneResponse) * this.cellSize;
                    // Both this distance and the radius are in pixels, so the rim blend below is
                    // one pixel wide at any cell size.
                    float distance = Hlsl.Length(q - dot) * this.cellSize;

                    // One pixel of antialiasing at the dot's rim.
                    float coverage = 1f - Hlsl.SmoothStep(radius - 0.5f, radius + 0.5f, distance);
                    // Each dot blends over what is there so far, so later cells in the loop cover
                    // earlier ones where dots overlap; coverage 0 leaves the colour unchanged.
                    color = Hlsl.Lerp(color, dotColor, coverage);
                }
            }

            // Alpha is the input's at this pixel, not the dots' coverage, so transparent areas
            // stay transparent; in premultiplied mode the next node multiplies the colour by it.
            return new float4(color, D2D.SampleInputAtPosition(0, position).A);
        }
    }
}
