/*
 * Builds a GPU zoom blur in which each pixel averages weighted samples taken along a straight line
 * towards a centre point. Props holds the settings; the scale, falloff and quality ranges are
 * public FloatPropertySpec objects. Impl builds a four-node chain: alpha conversion in, border,
 * pixel shader, alpha conversion out. Both conversion nodes pass colours through unchanged unless
 * straight alpha is chosen. Before each render, Impl clamps the settings, turns Scale into a
 * fraction and Quality into a samples-per-pixel rate, and sends them to Shader. Shader picks a
 * sample count from the line's length, capped at 256, and returns the weighted mean of those
 * samples.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Zoom blur: every pixel is the weighted mean of the samples on the line from it towards the
/// center, over Scale percent of its distance to the center.
/// </summary>
public sealed partial class PdnZoomBlurEffect
    : CustomEffect<PdnZoomBlurEffect.Props>
{
    public PdnZoomBlurEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// The default and range of a float property, as the GPU effect's settings take them.
        /// </summary>
        public sealed class FloatPropertySpec
        {
            public float DefaultValue { get; }

            public float? MinValue { get; }

            public float? MaxValue { get; }

            public FloatPropertySpec(float defaultValue, float? minValue, float? maxValue)
            {
                this.DefaultValue = defaultValue;
                this.MinValue = minValue;
                this.MaxValue = maxValue;
            }

            /// <summary>
            /// Each call builds a new EffectPropertyValueSpec, so the accessors below get a fresh
            /// spec on every property access.
            /// </summary>
            internal EffectPropertyValueSpec ToValueSpec() => new(this.DefaultValue, this.MinValue, this.MaxValue);
        }

        /// <summary>
        /// Percent of the distance to the center that the blur reaches.
        /// </summary>
        public static readonly FloatPropertySpec ScaleProperty = new(10f, 0f, 100f);

        /// <summary>
        /// The samples' weights fall off as (1 - t)^AlphaExponent along the line (t from 0 at the
        /// pixel to 1 at the far end); 0 weighs them all alike.
        /// </summary>
        public static readonly FloatPropertySpec AlphaExponentProperty = new(0f, 0f, 4f);

        /// <summary>
        /// Quality is a float from 1 to 5; OnPrepareForRender divides it by 3 to get samples per
        /// pixel of line length.
        /// </summary>
        public static readonly FloatPropertySpec QualityProperty = new(3f, 1f, 5f);

        /// <summary>
        /// The default centre is the scene origin (0, 0), not the image's middle.
        /// </summary>
        private static readonly EffectPropertyValueSpec centerSpec = new(Point2Float.BoxedZero);
        private static readonly EffectPropertyValueSpec borderModeSpec = new(Direct2D1.BorderMode.Soft);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnZoomBlurAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Zoom Blur";

        protected internal override string GetCategory() => EffectCategories.Filter;

        protected internal override string GetDescription() => "Blurs the image along the lines towards a center, as if zooming while the picture was taken.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Scale => CreateFloatPropertyAccessor(0, ScaleProperty.ToValueSpec());

        /// <summary>
        /// A Point2Float is stored through a Vector2Float property slot.
        /// </summary>
        public EffectPropertyAccessor<Point2Float> Center => CreatePoint2FloatAsVector2FloatPropertyAccessor(1, centerSpec);

        public EffectPropertyAccessor<float> AlphaExponent => CreateFloatPropertyAccessor(2, AlphaExponentProperty.ToValueSpec());

        public EffectPropertyAccessor<float> Quality => CreateFloatPropertyAccessor(3, QualityProperty.ToValueSpec());

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(4, borderModeSpec);

        public EffectPropertyAccessor<PdnZoomBlurAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnZoomBlurAlphaMode>(5, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// All four nodes are created in OnInitialize and used with ! in OnPrepareForRender, so
        /// initialization must run first.
        /// </summary>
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
            // These defaults come from the same public specs that define the ranges, so the two
            // stay matched.
            this.Properties.Scale.SetValue(Props.ScaleProperty.DefaultValue);
            this.Properties.Center.SetValue(Point2Float.Zero);
            this.Properties.AlphaExponent.SetValue(Props.AlphaExponentProperty.DefaultValue);
            this.Properties.Quality.SetValue(Props.QualityProperty.DefaultValue);
            this.Properties.BorderMode.SetValue(BorderMode.Soft);
            this.Properties.AlphaMode.SetValue(PdnZoomBlurAlphaMode.Premultiplied);

            this.convertInputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);
            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.convertOutputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);

            // The chain runs: alpha conversion in, then border, shader, and alpha conversion out,
            // which is the output node.
            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha, 0);
            this.TransformGraph.SetOutputNode(this.convertOutputAlpha);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // A Scale of 10 becomes 0.1, so a pixel 200 pixels from the centre blurs over a
            // 20-pixel line.
            float scale = Math.Clamp(this.Properties.Scale.GetValue(), 0f, 100f) / 100f;
            Point2Float center = this.Properties.Center.GetValue();
            float alphaExponent = Math.Clamp(this.Properties.AlphaExponent.GetValue(), 0f, 4f);
            float quality = Math.Clamp(this.Properties.Quality.GetValue(), 1f, 5f);
            bool straight = this.Properties.AlphaMode.GetValue() == PdnZoomBlurAlphaMode.Straight;

            // The blur averages premultiplied colours, so straight input is premultiplied first
            // and unpremultiplied again at the end.
            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.StraightToPremultiplied : ConvertAlphaMode.Passthrough);
            // Both conversions switch on the same flag, so in premultiplied mode they always pass
            // through together.
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.PremultipliedToStraight : ConvertAlphaMode.Passthrough);

            // A hard border repeats the edge pixels; a soft one fades to transparent.
            this.border!.Effect.Properties.EdgeMode.SetValue(
                this.Properties.BorderMode.GetValue() == BorderMode.Hard ? BorderEdgeMode2.Clamp : BorderEdgeMode2.Transparent);

            // One sample per pixel of the line at quality 3, two thirds of that at 2, and so on.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new float2(center.X, center.Y),
                scale,
                alphaExponent,
                quality / 3f));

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
        /// <summary>
        /// Bounds the per-pixel loop far from the center.
        /// </summary>
        private const int maxSamples = 256;

        /// <summary>
        /// Scene-space point towards which every sample line runs.
        /// </summary>
        private readonly float2 center;
        private readonly float scale;
        private readonly float alphaExponent;
        /// <summary>
        /// Rate of samples per pixel of line length: quality 3 gives 1, 5 gives about 1.67, and 1
        /// gives about 0.33.
        /// </summary>
        private readonly float samplesPerPixel;

        public Shader(float2 center, float scale, float alphaExponent, float samplesPerPixel)
        {
            this.center = center;
            this.scale = scale;
            this.alphaExponent = alphaExponent;
            this.samplesPerPixel = samplesPerPixel;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// The weight of the sample at t (0 at the pixel, 1 at the far end of the line).
        /// </summary>
        internal static float GetWeight(float t, float alphaExponent)
        {
            // With an exponent of 0 every weight is 1. With 2, t = 0.5 gives 0.25. The floor of
            // 1e-4 keeps the far end's weight above zero instead of exactly 0.
            return Hlsl.Pow(Hlsl.Max(1f - t, 1e-4f), alphaExponent);
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY;
            // The vector from the pixel towards the centre, cut to the scale fraction; its far end
            // is the last sample.
            float2 towardsCenter = (this.center - position) * this.scale;
            float length = Hlsl.Length(towardsCenter);
            // Example: a line length of 20 at rate 1 gives 20 samples. At the centre the length is
            // 0, so the count is 1 and the pixel returns its own colour. Past 256 samples the
            // samples spread out to more than one pixel apart.
            int count = (int)Hlsl.Clamp(Hlsl.Ceil(length * this.samplesPerPixel), 1f, maxSamples);

            float4 sum = float4.Zero;
            float weights = 0f;
            for (int i = 0; i < count; ++i)
            {
                // t runs evenly from 0 at the pixel to 1 at the line's end; with count 20 it steps
                // by 1/19. A single sample uses t = 0.
                float t = count > 1 ? i / (float)(count - 1) : 0f;
                float weight = GetWeight(t, this.alphaExponent);
                sum += weight * D2D.SampleInputAtPosition(0, position + (towardsCenter * t));
                weights += weight;
            }

            // Dividing by the weight total makes this a weighted mean. The total is never zero,
            // because at least one sample is taken and every weight is positive.
            return sum / weights;
        }
    }
}
