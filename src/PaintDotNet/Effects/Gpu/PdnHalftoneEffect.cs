using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Halftone: the image printed as a screen of ink spots, one screen per ink (cyan, magenta,
/// yellow and black, each at its own angle) or one black screen in monochrome. In each cell the
/// spot covers the share of the cell that the ink's amount at the cell's centre asks for.
/// </summary>
public sealed partial class PdnHalftoneEffect
    : CustomEffect<PdnHalftoneEffect.Props>
{
    public PdnHalftoneEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec patternSpec = new(PdnHalftonePattern.Dots);
        private static readonly EffectPropertyValueSpec cellSizeSpec = new(8f, 2f, 200f);
        private static readonly EffectPropertyValueSpec softnessSpec = new(0f, 0f, 1f);
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 5);
        private static readonly EffectPropertyValueSpec colorModeSpec = new(PdnHalftoneColorMode.Cmyk);
        private static readonly EffectPropertyValueSpec blackGenerationSpec = new(0.75f, 0f, 1f);
        private static readonly EffectPropertyValueSpec angleSpec = new(0f, -180f, 180f);
        private static readonly EffectPropertyValueSpec gridOriginSpec = new(Point2Float.BoxedZero);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnHalftoneAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Halftone";

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetDescription() => "Renders the image as a printed screen of ink spots.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<PdnHalftonePattern> Pattern => CreateEnumPropertyAccessor<PdnHalftonePattern>(0, patternSpec);

        public EffectPropertyAccessor<float> CellSize => CreateFloatPropertyAccessor(1, cellSizeSpec);

        /// <summary>
        /// 0 gives hard spot edges; 1 blurs them over the whole cell.
        /// </summary>
        public EffectPropertyAccessor<float> Softness => CreateFloatPropertyAccessor(2, softnessSpec);

        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(3, qualitySpec);

        public EffectPropertyAccessor<PdnHalftoneColorMode> ColorMode => CreateEnumPropertyAccessor<PdnHalftoneColorMode>(4, colorModeSpec);

        /// <summary>
        /// The share of the grey component of the cyan, magenta and yellow inks that black ink
        /// takes over.
        /// </summary>
        public EffectPropertyAccessor<float> BlackGeneration => CreateFloatPropertyAccessor(5, blackGenerationSpec);

        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(6, angleSpec);

        public EffectPropertyAccessor<Point2Float> GridOrigin => CreatePoint2FloatAsVector2FloatPropertyAccessor(7, gridOriginSpec);

        /// <summary>
        /// The colour context of the input; the inks are taken from the input's encoded values.
        /// </summary>
        public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext => CreateColorContextPropertyAccessor(8);

        public EffectPropertyAccessor<PdnHalftoneAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnHalftoneAlphaMode>(9, alphaModeSpec);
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
            this.Properties.Pattern.SetValue(PdnHalftonePattern.Dots);
            this.Properties.CellSize.SetValue(8f);
            this.Properties.Softness.SetValue(0f);
            this.Properties.Quality.SetValue(2);
            this.Properties.ColorMode.SetValue(PdnHalftoneColorMode.Cmyk);
            this.Properties.BlackGeneration.SetValue(0.75f);
            this.Properties.Angle.SetValue(0f);
            this.Properties.GridOrigin.SetValue(Point2Float.Zero);
            this.Properties.InputColorContext.SetValue(null);
            this.Properties.AlphaMode.SetValue(PdnHalftoneAlphaMode.Premultiplied);

            this.convertInputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);
            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.convertOutputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);

            // Cells that reach past the image take the nearest edge pixel's inks.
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
            PdnHalftonePattern pattern = this.Properties.Pattern.GetValue();
            float cellSize = Math.Clamp(this.Properties.CellSize.GetValue(), 2f, 200f);
            float softness = Math.Clamp(this.Properties.Softness.GetValue(), 0f, 1f);
            int quality = Math.Clamp(this.Properties.Quality.GetValue(), 1, 5);
            bool monochrome = this.Properties.ColorMode.GetValue() == PdnHalftoneColorMode.Monochrome;
            float blackGeneration = Math.Clamp(this.Properties.BlackGeneration.GetValue(), 0f, 1f);
            float angle = this.Properties.Angle.GetValue();
            Point2Float origin = this.Properties.GridOrigin.GetValue();
            bool straight = this.Properties.AlphaMode.GetValue() == PdnHalftoneAlphaMode.Straight;

            // The inks are worked out from straight colours.
            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.PremultipliedToStraight);
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.StraightToPremultiplied);

            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                (int)pattern,
                cellSize,
                softness,
                quality,
                monochrome ? 1 : 0,
                blackGeneration,
                angle * (MathF.PI / 180f),
                new float2(origin.X, origin.Y)));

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
        private readonly int pattern;
        private readonly float cellSize;
        private readonly float softness;
        private readonly int quality;
        private readonly int monochrome;
        private readonly float blackGeneration;
        private readonly float angle;
        private readonly float2 origin;

        public Shader(int pattern, float cellSize, float softness, int quality, int monochrome, float blackGeneration, float angle, float2 origin)
        {
            this.pattern = pattern;
            this.cellSize = cellSize;
            this.softness = softness;
            this.quality = quality;
            this.monochrome = monochrome;
            this.blackGeneration = blackGeneration;
            this.angle = angle;
            this.origin = origin;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// The spot function of a pattern (PdnHalftonePattern's values): for a point of a cell
        /// (<paramref name="inCell"/>, each axis -0.5 to 0.5 from the cell's middle), the share of
        /// the cell that a spot reaching this point covers. The point is inked where this is
        /// below the ink's amount.
        /// </summary>
        internal static float GetSpotArea(int pattern, float2 inCell)
        {
            float2 a = Hlsl.Abs(inCell);
            if (pattern == 1)
            {
                // Diamond: |x| + |y| = d encloses 2d².
                float d = a.X + a.Y;
                return 2f * d * d;
            }
            else if (pattern == 2)
            {
                // Ellipse: x² + (y / 0.75)² = r² encloses 0.75 π r².
                float2 e = new(a.X, a.Y / 0.75f);
                return 0.75f * 3.14159265f * Hlsl.Dot(e, e);
            }
            else if (pattern == 3)
            {
                // Square of half side m: 4m².
                float m = Hlsl.Max(a.X, a.Y);
                return 4f * m * m;
            }
            else if (pattern == 4)
            {
                // Crosshatch: a cross of bars of half width w covers 1 - (1 - 2w)².
                float w = 1f - (2f * Hlsl.Min(a.X, a.Y));
                return 1f - (w * w);
            }
            else if (pattern == 5)
            {
                // Lines of half width w cover 2w.
                return 2f * a.Y;
            }

            // Dots: a circle of radius r encloses π r².
            return 3.14159265f * Hlsl.Dot(a, a);
        }

        /// <summary>
        /// The inks (cyan, magenta, yellow, black) of a straight colour: black takes
        /// blackGeneration of the grey component, and the other three what is left.
        /// </summary>
        internal static float4 GetInks(float3 rgb, float blackGeneration)
        {
            float3 cmy = new float3(1f, 1f, 1f) - Hlsl.Saturate(rgb);
            float k = Hlsl.Min(Hlsl.Min(cmy.X, cmy.Y), cmy.Z) * blackGeneration;
            float3 rest = k < 1f ? (cmy - new float3(k, k, k)) / (1f - k) : float3.Zero;
            return new float4(rest, k);
        }

        /// <summary>
        /// The coverage (0 to 1) of one ink at scene point <paramref name="p"/>, on a screen
        /// turned by <paramref name="screenAngle"/>, where the ink's amount at the cell's middle
        /// is read by <paramref name="channel"/> (0 to 3) from the inks of that colour.
        /// </summary>
        private float GetCoverage(float2 p, float screenAngle, int channel)
        {
            float2 cs = new(Hlsl.Cos(screenAngle), Hlsl.Sin(screenAngle));
            float2 d = (p - this.origin) / this.cellSize;
            float2 turned = new(d.X * cs.X + d.Y * cs.Y, -d.X * cs.Y + d.Y * cs.X);
            float2 cell = Hlsl.Floor(turned) + new float2(0.5f, 0.5f);
            float2 inCell = turned - cell;

            float2 middle = new float2(cell.X * cs.X - cell.Y * cs.Y, cell.X * cs.Y + cell.Y * cs.X) * this.cellSize + this.origin;
            float4 color = D2D.SampleInputAtPosition(0, middle);
            float4 inks = this.monochrome != 0
                ? new float4(0f, 0f, 0f, 1f - Hlsl.Dot(Hlsl.Saturate(color.RGB), new float3(0.299f, 0.587f, 0.114f)))
                : GetInks(color.RGB, this.blackGeneration);
            float amount = channel == 0 ? inks.X : channel == 1 ? inks.Y : channel == 2 ? inks.Z : inks.W;

            float area = GetSpotArea(this.pattern, inCell);
            float edge = this.softness * 0.5f + 1e-4f;
            return 1f - Hlsl.SmoothStep(amount - edge, amount + edge, area);
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY;
            float2 corner = position - new float2(0.5f, 0.5f);
            float step = 1f / quality;
            float3 sum = float3.Zero;

            for (int y = 0; y < this.quality; ++y)
            {
                for (int x = 0; x < this.quality; ++x)
                {
                    float2 p = corner + (new float2(x + 0.5f, y + 0.5f) * step);

                    // The customary screen angles: cyan 15°, magenta 75°, yellow 0°, black 45°.
                    float k = GetCoverage(p, this.angle + 0.78539816f, 3);
                    float3 paper = this.monochrome != 0
                        ? new float3(1f, 1f, 1f)
                        : new float3(
                            1f - GetCoverage(p, this.angle + 0.26179939f, 0),
                            1f - GetCoverage(p, this.angle + 1.30899694f, 1),
                            1f - GetCoverage(p, this.angle, 2));
                    sum += paper * (1f - k);
                }
            }

            return new float4(sum * (step * step), D2D.SampleInputAtPosition(0, position).A);
        }
    }
}
