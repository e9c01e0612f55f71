/*
 * Blurs an input image along a straight line. The Impl wires a four-node chain (alpha conversion,
 * border, pixel shader, alpha conversion). Before each render it turns the properties into node
 * settings and shader constants: a start offset, a step between samples, a sample count and kernel
 * parameters. At each pixel the shader sums count samples along that line, weighted by GetWeight,
 * and divides by the total weight.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Motion blur: every pixel is the weighted mean of the samples on a line of Distance pixels in
/// the direction of Angle, either behind the pixel or centered on it.
/// </summary>
public sealed partial class PdnMotionBlurEffect
    : CustomEffect<PdnMotionBlurEffect.Props>
{
    public PdnMotionBlurEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Each spec holds the default, minimum and maximum; OnPrepareForRender clamps Distance to
        /// the same 0..500, while Angle is used as given since only its sine and cosine matter.
        /// </summary>
        private static readonly EffectPropertyValueSpec angleSpec = new(25f, -180f, 180f);
        private static readonly EffectPropertyValueSpec distanceSpec = new(10f, 0f, 500f);
        private static readonly EffectPropertyValueSpec centeredSpec = new(BooleanUtil.GetBoxed(true));
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(PdnMotionBlurEdgeMode.Clamp);
        private static readonly EffectPropertyValueSpec kernelTypeSpec = new(PdnMotionBlurKernelType.Constant);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnMotionBlurAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Motion Blur";

        protected internal override string GetCategory() => EffectCategories.Filter;

        protected internal override string GetDescription() => "Blurs the image along one direction, as if it moved while the picture was taken.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Degrees, counter-clockwise from the positive x axis.
        /// </summary>
        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(0, angleSpec);

        public EffectPropertyAccessor<float> Distance => CreateFloatPropertyAccessor(1, distanceSpec);

        public EffectPropertyAccessor<bool> Centered => CreateBooleanPropertyAccessor(2, centeredSpec);

        public EffectPropertyAccessor<PdnMotionBlurEdgeMode> EdgeMode => CreateEnumPropertyAccessor<PdnMotionBlurEdgeMode>(3, edgeModeSpec);

        public EffectPropertyAccessor<PdnMotionBlurKernelType> KernelType => CreateEnumPropertyAccessor<PdnMotionBlurKernelType>(4, kernelTypeSpec);

        public EffectPropertyAccessor<PdnMotionBlurAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnMotionBlurAlphaMode>(5, alphaModeSpec);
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
            this.Properties.Angle.SetValue(25f);
            this.Properties.Distance.SetValue(10f);
            this.Properties.Centered.SetValue(true);
            this.Properties.EdgeMode.SetValue(PdnMotionBlurEdgeMode.Clamp);
            this.Properties.KernelType.SetValue(PdnMotionBlurKernelType.Constant);
            this.Properties.AlphaMode.SetValue(PdnMotionBlurAlphaMode.Premultiplied);

            // Nodes are created in pipeline order and then connected input → convertInputAlpha →
            // border → shader → convertOutputAlpha → output; the border node supplies the pixels
            // past the image edges that samples may reach.
            this.convertInputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);
            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.convertOutputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), true);

            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha, 0);
            this.TransformGraph.SetOutputNode(this.convertOutputAlpha);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float angle = this.Properties.Angle.GetValue() * (MathF.PI / 180f);
            float distance = Math.Clamp(this.Properties.Distance.GetValue(), 0f, 500f);
            bool centered = this.Properties.Centered.GetValue();
            bool gaussian = this.Properties.KernelType.GetValue() == PdnMotionBlurKernelType.Gaussian;
            bool straight = this.Properties.AlphaMode.GetValue() == PdnMotionBlurAlphaMode.Straight;

            // The shader blurs premultiplied colours, so straight input is premultiplied first and
            // the result converted back, while in premultiplied mode both nodes pass through;
            // averaging premultiplied values keeps the colours of transparent pixels out of the
            // blur.
            this.convertInputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.StraightToPremultiplied : ConvertAlphaMode.Passthrough);
            this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(straight ? ConvertAlphaMode.PremultipliedToStraight : ConvertAlphaMode.Passthrough);

            // PdnMotionBlurEdgeMode has the values of BorderEdgeMode2.
            this.border!.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)this.Properties.EdgeMode.GetValue());

            // Scene y grows downwards, so a counter-clockwise angle has a negative y.
            float2 step = new(MathF.Cos(angle), -MathF.Sin(angle));
            // A centred line starts half the distance back, so samples run from −distance/2 to
            // +distance/2 along step; otherwise they run forward from the pixel itself.
            float2 start = centered ? step * (-distance * 0.5f) : float2.Zero;
            // One sample per pixel of distance plus one for the end: distance 10 gives 11 samples
            // 1 pixel apart, 2.5 gives 4 samples 2.5 / 3 ≈ 0.83 pixels apart, and 0 gives one
            // sample with step 0, which is the pixel unchanged.
            int count = Math.Max(1, (int)MathF.Ceiling(distance) + 1);

            // gaussian is passed as 0 or 1 to blend the weights in GetWeight; peak puts the bell
            // at the line's middle (0.5) when centred and at its start, the pixel, otherwise.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                start,
                step * (count > 1 ? distance / (count - 1) : 0f),
                count,
                gaussian ? 1f : 0f,
                centered ? 0.5f : 0f));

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
        /// In scene pixels: start is the first sample's offset from the pixel, and step is the
        /// distance between successive samples.
        /// </summary>
        private readonly float2 start;
        private readonly float2 step;
        private readonly int count;
        private readonly float gaussian;
        private readonly float peak;

        public Shader(float2 start, float2 step, int count, float gaussian, float peak)
        {
            this.start = start;
            this.step = step;
            this.count = count;
            this.gaussian = gaussian;
            this.peak = peak;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// The weight of the sample at t (0 to 1 along the line): 1 for the constant kernel; for
        /// the Gaussian one a bell (sigma a third of the half-line) around the peak, which is the
        /// middle of a centered line and the pixel itself otherwise.
        /// </summary>
        internal static float GetWeight(float t, float gaussian, float peak)
        {
            // Scales the distance from the peak so the line's far end lies 3 sigma away: centred,
            // t = 0 or 1 gives x = ±0.5 × 3 / 0.5 = ±3; uncentred, t = 1 gives x = 3 / 1 = 3.
            float x = (t - peak) * 3f / Hlsl.Max(1f - peak, 0.5f);
            // At x = 3 the Gaussian weight is exp(−4.5) ≈ 0.011; with gaussian 0 the lerp returns
            // 1 for every sample.
            return Hlsl.Lerp(1f, Hlsl.Exp(-0.5f * x * x), gaussian);
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY;
            float4 sum = float4.Zero;
            float weights = 0f;
            for (int i = 0; i < this.count; ++i)
            {
                // t runs from 0 to 1 across the samples; a lone sample takes t = peak, where
                // either kernel weighs 1.
                float t = this.count > 1 ? i / (float)(this.count - 1) : this.peak;
                float weight = GetWeight(t, this.gaussian, this.peak);
                // Sample positions are usually fractional, so the input's linear filtering
                // interpolates between pixels.
                sum += weight * D2D.SampleInputAtPosition(0, position + this.start + (this.step * i));
                weights += weight;
            }

            // Every weight is positive and the Impl passes a count of at least 1, so weights is
            // never 0; dividing by it normalises the kernel so the blur keeps overall brightness.
            return sum / weights;
        }
    }
}
