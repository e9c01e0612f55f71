/*
 * Builds a drop shadow from the input's alpha and composites it beneath the input. Impl wires a
 * graph in which the input is optionally premultiplied and then feeds both a Gaussian blur and the
 * shader's second input. The blurred copy becomes the shader's first input, and the shader's
 * output is optionally converted back to straight alpha. Each render maps BlurRadius to a standard
 * deviation, Optimization to the blur's setting, and Distance with Angle to a pixel offset. The
 * shader reads the blurred alpha at the offset position as coverage and passes it to Compose
 * together with the unblurred pixel.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Drop shadow: the input's alpha, blurred by BlurRadius, moved Distance pixels in the direction
/// of Angle and filled with Color, drawn under the input (or alone with ShadowOnly).
/// </summary>
public sealed partial class PdnDropShadowEffect
    : CustomEffect<PdnDropShadowEffect.Props>
{
    public PdnDropShadowEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// The default of -45 degrees, combined with the y flip applied before the offset reaches
        /// the shader, puts the default shadow down and to the right.
        /// </summary>
        private static readonly EffectPropertyValueSpec blurRadiusSpec = new(10f, 0f, 100f);
        private static readonly EffectPropertyValueSpec distanceSpec = new(10f, 0f, 100f);
        private static readonly EffectPropertyValueSpec angleSpec = new(-45f, -180f, 180f);
        /// <summary>
        /// Colour components are straight, not premultiplied. Compose premultiplies them by the
        /// shadow alpha per pixel.
        /// </summary>
        private static readonly EffectPropertyValueSpec colorSpec = new(new ColorRgba128Float(0f, 0f, 0f, 0.75f));
        private static readonly EffectPropertyValueSpec shadowOnlySpec = new(BooleanUtil.GetBoxed(false));
        private static readonly EffectPropertyValueSpec optimizationSpec = new(PdnDropShadowOptimization.Balanced);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnDropShadowAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Drop Shadow";

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetDescription() => "Draws a soft shadow of the image's shape under it.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> BlurRadius => CreateFloatPropertyAccessor(0, blurRadiusSpec);

        public EffectPropertyAccessor<float> Distance => CreateFloatPropertyAccessor(1, distanceSpec);

        /// <summary>
        /// Degrees, counter-clockwise from the positive x axis.
        /// </summary>
        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(2, angleSpec);

        /// <summary>
        /// The shadow's colour; its alpha is the shadow's opacity.
        /// </summary>
        public EffectPropertyAccessor<ColorRgba128Float> Color => CreateColorRgba128FloatAsVector4FloatPropertyAccessor(3, colorSpec);

        public EffectPropertyAccessor<bool> ShadowOnly => CreateBooleanPropertyAccessor(4, shadowOnlySpec);

        public EffectPropertyAccessor<PdnDropShadowOptimization> Optimization => CreateEnumPropertyAccessor<PdnDropShadowOptimization>(5, optimizationSpec);

        public EffectPropertyAccessor<PdnDropShadowAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnDropShadowAlphaMode>(6, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The two conversion nodes bracket the graph. In premultiplied mode both pass through. In
        /// straight mode they premultiply on entry and undo it on exit, so the blur and Compose
        /// always work on premultiplied pixels.
        /// </summary>
        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private EffectTransform<GaussianBlurEffect>? blur;
        private EffectTransform<PixelShaderEffect<Shader>>? shader;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.convertInputAlpha, disposing);
            DisposableUtil.Free(ref this.blur, disposing);
            DisposableUtil.Free(ref this.shader, disposing);
            DisposableUtil.Free(ref this.convertOutputAlpha, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.BlurRadius.SetValue(10f);
            this.Properties.Distance.SetValue(10f);
            this.Properties.Angle.SetValue(-45f);
            this.Properties.Color.SetValue(new ColorRgba128Float(0f, 0f, 0f, 0.75f));
            this.Properties.ShadowOnly.SetValue(false);
            this.Properties.Optimization.SetValue(PdnDropShadowOptimization.Balanced);
            this.Properties.AlphaMode.SetValue(PdnDropShadowAlphaMode.Premultiplied);

            this.convertInputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);
            this.blur = this.TransformGraph.AddNode(new GaussianBlurEffect(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.convertOutputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);

            // The shadow spreads past the image's edge into transparency.
            this.blur.Effect.Properties.BorderMode.SetValue(BorderMode.Soft);

            // Shader input 0 is the blurred image (the shadow's shape), input 1 the image itself.
            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.blur, 0);
            this.TransformGraph.ConnectNode(this.blur, this.shader, 0);
            // The same converted input feeds both the blur and shader input 1, so the image drawn
            // over the shadow is unblurred and premultiplied.
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.shader, 1);
            this.TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha, 0);
            this.TransformGraph.SetOutputNode(this.convertOutputAlpha);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float blurRadius = Math.Clamp(this.Properties.BlurRadius.GetValue(), 0f, 100f);
            float distance = Math.Clamp(this.Properties.Distance.GetValue(), 0f, 100f);
            // Worked example: Distance 10 at -45 degrees gives cos 0.707 and -sin 0.707, an offset
            // of about (7.07, 7.07) scene pixels.
            float angle = this.Properties.Angle.GetValue() * (MathF.PI / 180f);
            ColorRgba128Float color = this.Properties.Color.GetValue();
            bool shadowOnly = this.Properties.ShadowOnly.GetValue();
            PdnDropShadowOptimization optimization = this.Properties.Optimization.GetValue();
            bool straight = this.Properties.AlphaMode.GetValue() == PdnDropShadowAlphaMode.Straight;

            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.StraightToPremultiplied : ConvertAlphaMode.Passthrough);
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.PremultipliedToStraight : ConvertAlphaMode.Passthrough);

            // The blur reaches about three standard deviations.
            this.blur!.Effect.Properties.StandardDeviation.SetValue(blurRadius / 3f);
            // Speed and Balanced map to their blur counterparts. Any other value, including
            // Quality, selects the blur's Quality setting.
            this.blur.Effect.Properties.Optimization.SetValue(
                optimization == PdnDropShadowOptimization.Speed ? GaussianBlurOptimization.Speed
                : optimization == PdnDropShadowOptimization.Balanced ? GaussianBlurOptimization.Balanced
                : GaussianBlurOptimization.Quality);

            // Scene y grows downwards, so a counter-clockwise angle has a negative y.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new float2(MathF.Cos(angle) * distance, -MathF.Sin(angle) * distance),
                new float4(color.R, color.G, color.B, color.A),
                shadowOnly ? 1f : 0f));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(2)]
    [D2DInputComplex(0)]
    [D2DInputSimple(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipLinear)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        /// <summary>
        /// offset is the shadow's displacement in scene pixels, color is straight RGBA, and
        /// shadowOnly is 0 or 1 and serves as a blend weight.
        /// </summary>
        private readonly float2 offset;
        private readonly float4 color;
        private readonly float shadowOnly;

        public Shader(float2 offset, float4 color, float shadowOnly)
        {
            this.offset = offset;
            this.color = color;
            this.shadowOnly = shadowOnly;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// The premultiplied result for a pixel whose shadow coverage (the blurred alpha under it)
        /// is <paramref name="coverage"/>: the shadow colour at color.A times that coverage, with
        /// the premultiplied <paramref name="image"/> drawn over it unless only the shadow is
        /// asked for.
        /// </summary>
        internal static float4 Compose(float coverage, float4 image, float4 color, float shadowOnly)
        {
            // Worked example with the default black at alpha 0.75: full coverage under a
            // transparent pixel gives a shadow of (0, 0, 0, 0.75), and over equals that shadow.
            // Under an opaque pixel the factor 1 - image.A is 0, and over equals the image.
            float shadowAlpha = color.A * coverage;
            float4 shadow = new(color.RGB * shadowAlpha, shadowAlpha);
            // Premultiplied source-over. A half-covered red pixel (0.5, 0, 0, 0.5) over that full
            // shadow becomes (0.5, 0, 0, 0.875).
            float4 over = image + (shadow * (1f - image.A));
            // Since shadowOnly is exactly 0 or 1, the lerp returns one result or the other, and at
            // 1 the image is dropped entirely.
            return Hlsl.Lerp(over, shadow, shadowOnly);
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY;
            // Reading at position minus offset shifts the shadow's shape by plus offset. The
            // linear filter on input 0 blends the fractional positions that offsets such as 7.07
            // produce.
            float coverage = D2D.SampleInputAtPosition(0, position - this.offset).A;
            // Input 1 is declared simple, so GetInput reads the same pixel with no offset.
            return Compose(coverage, D2D.GetInput(1), this.color, this.shadowOnly);
        }
    }
}
