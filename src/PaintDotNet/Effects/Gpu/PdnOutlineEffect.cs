/*
 * Builds a GPU outline effect as a Direct2D transform graph that compares two percentile filters
 * of the same neighbourhood. OnInitialize creates the nodes once and wires them: alpha conversion
 * to straight, then two MedianBlurEffect nodes in parallel, then a combining pixel shader, then
 * alpha conversion back. Before each render, OnPrepareForRender clamps the current properties and
 * pushes them into every node. Where the two percentiles agree (flat areas) the output is white,
 * and where they differ (edges) it darkens by the gap between them.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnOutlineEffect
    : CustomEffect<PdnOutlineEffect.Props>
{
    /// <summary>
    /// Upper bound for Radius, used both by the property spec and by the clamp in
    /// OnPrepareForRender.
    /// </summary>
    internal const int MaxRadius = 70;

    public PdnOutlineEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Each call builds a fresh Impl, which owns its own set of graph nodes.
        /// </summary>
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        /// <summary>
        /// The property indexes passed to the accessors below (0 to 4) must stay in step with these
        /// specs and with the reads in OnPrepareForRender.
        /// </summary>
        private static readonly EffectPropertyValueSpec radiusSpec = new(
            defaultValue: 3f,
            minValue: 0f,
            maxValue: (float)MaxRadius);

        private static readonly EffectPropertyValueSpec intensitySpec = new(
            defaultValue: 0.5f,
            minValue: 0f,
            maxValue: 1f);

        private static readonly EffectPropertyValueSpec precisionBitsSpec = new(
            defaultValue: 8,
            minValue: 1,
            maxValue: 32);

        private static readonly EffectPropertyValueSpec edgeModeSpec = new(
            defaultValue: PdnOutlineEdgeMode.Transparent);

        private static readonly EffectPropertyValueSpec alphaModeSpec = new(
            defaultValue: PdnOutlineAlphaMode.Premultiplied);

        protected internal override string GetDisplayName()
        {
            return "Outline";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Filter;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Enhances edges found in an image by tracing around them with an outline of the requested radius.";
        }

        public EffectInputAccessor Input
            => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Radius
            => CreateFloatPropertyAccessor(0, radiusSpec);

        public EffectPropertyAccessor<float> Intensity
            => CreateFloatPropertyAccessor(1, intensitySpec);

        public EffectPropertyAccessor<int> PrecisionBits
            => CreateInt32PropertyAccessor(2, precisionBitsSpec);

        public EffectPropertyAccessor<PdnOutlineEdgeMode> EdgeMode
            => CreateEnumPropertyAccessor<PdnOutlineEdgeMode>(3, edgeModeSpec);

        public EffectPropertyAccessor<PdnOutlineAlphaMode> AlphaMode
            => CreateEnumPropertyAccessor<PdnOutlineAlphaMode>(4, alphaModeSpec);
    }

    internal sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Graph nodes are kept so OnPrepareForRender can update their properties; all are null
        /// until OnInitialize runs and are released in Dispose.
        /// </summary>
        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private EffectTransform<MedianBlurEffect>? medianLo;
        private EffectTransform<MedianBlurEffect>? medianHi;
        private EffectTransform<PixelShaderEffect<CombineShader>>? combineShader;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

        public Impl()
        {
        }

        /// <summary>
        /// Each node is freed through its field reference before the base class is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.convertInputAlpha, disposing);
            DisposableUtil.Free(ref this.medianLo, disposing);
            DisposableUtil.Free(ref this.medianHi, disposing);
            DisposableUtil.Free(ref this.combineShader, disposing);
            DisposableUtil.Free(ref this.convertOutputAlpha, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // These values repeat the defaults declared in the Props specs.
            this.Properties.Radius.SetValue(3f);
            this.Properties.Intensity.SetValue(0.5f);
            this.Properties.PrecisionBits.SetValue(8);
            this.Properties.EdgeMode.SetValue(PdnOutlineEdgeMode.Transparent);
            this.Properties.AlphaMode.SetValue(PdnOutlineAlphaMode.Premultiplied);

            this.convertInputAlpha = this.TransformGraph.AddNode(
                new ConvertAlphaEffect(this.EffectContext), true);

            this.medianLo = this.TransformGraph.AddNode(
                new MedianBlurEffect(this.EffectContext), true);
            // Both medians are told their input is straight alpha because convertInputAlpha always
            // emits straight alpha.
            this.medianLo.Effect.Properties.AlphaMode.SetValue(MedianBlurAlphaMode.Straight);

            this.medianHi = this.TransformGraph.AddNode(
                new MedianBlurEffect(this.EffectContext), true);
            this.medianHi.Effect.Properties.AlphaMode.SetValue(MedianBlurAlphaMode.Straight);

            this.combineShader = this.TransformGraph.AddNode(
                new PixelShaderEffect<CombineShader>(this.EffectContext), true);

            this.convertOutputAlpha = this.TransformGraph.AddNode(
                new ConvertAlphaEffect(this.EffectContext), true);

            // Effect input 0 feeds the input conversion, which fans out to both medians. medianLo
            // goes to shader input 0 and medianHi to input 1, an order the shader's subtraction
            // depends on.
            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.medianLo, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.medianHi, 0);
            this.TransformGraph.ConnectNode(this.medianLo, this.combineShader, 0);
            this.TransformGraph.ConnectNode(this.medianHi, this.combineShader, 1);
            this.TransformGraph.ConnectNode(this.combineShader, this.convertOutputAlpha, 0);
            this.TransformGraph.SetOutputNode(this.convertOutputAlpha);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Values are clamped again here to the spec ranges, so out-of-range values never reach
            // the child nodes.
            float radius = Math.Clamp(this.Properties.Radius.GetValue(), 0f, MaxRadius);
            float intensity = Math.Clamp(this.Properties.Intensity.GetValue(), 0f, 1f);
            int precisionBits = Math.Clamp(this.Properties.PrecisionBits.GetValue(), 1, 32);
            PdnOutlineEdgeMode edgeMode = this.Properties.EdgeMode.GetValue();
            PdnOutlineAlphaMode alphaMode = this.Properties.AlphaMode.GetValue();

            // The two percentiles sit symmetrically around 0.5 and spread apart as intensity
            // grows: 0.5 gives lo 0.25 and hi 0.75. Intensity 0 gives 0.5 for both, so the two
            // medians get identical settings and the output RGB is 1 everywhere.
            float lo = (1f - intensity) / 2f;
            float hi = (1f + intensity) / 2f;

            // Straight input passes through as is; premultiplied input is unpremultiplied so the
            // medians see true colour values.
            convertInputAlpha!.Effect.Properties.Mode.SetValue(
                alphaMode == PdnOutlineAlphaMode.Straight ? ConvertAlphaMode.StraightToStraight : ConvertAlphaMode.PremultipliedToStraight);

            medianLo!.Effect.Properties.Radius.SetValue(radius);
            medianLo.Effect.Properties.Percentile.SetValue(lo);
            medianLo.Effect.Properties.PrecisionBits.SetValue(precisionBits);
            // The cast carries the numeric value of PdnOutlineEdgeMode straight into
            // MedianBlurEdgeMode, so the two enums must keep matching values.
            medianLo.Effect.Properties.EdgeMode.SetValue((MedianBlurEdgeMode)edgeMode);

            medianHi!.Effect.Properties.Radius.SetValue(radius);
            medianHi.Effect.Properties.Percentile.SetValue(hi);
            medianHi.Effect.Properties.PrecisionBits.SetValue(precisionBits);
            medianHi.Effect.Properties.EdgeMode.SetValue((MedianBlurEdgeMode)edgeMode);

            // Mirrors the input conversion, so the output returns in the same alpha mode the input
            // arrived in.
            convertOutputAlpha!.Effect.Properties.Mode.SetValue(
                alphaMode == PdnOutlineAlphaMode.Straight ? ConvertAlphaMode.StraightToStraight : ConvertAlphaMode.StraightToPremultiplied);

            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct CombineShader
            : IPixelShader<CombineShader>
        {
            /// <summary>
            /// Uses the default transform, so each output pixel maps to the same pixel position in
            /// both inputs.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<CombineShader>.CreateTransform(in CombineShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <summary>
            /// Point filtering on both inputs means each output pixel reads exactly the matching
            /// pixel of the two median results.
            /// </summary>
            public Float4 Execute()
            {
                Float4 input0 = D2D.GetInput(0);
                Float4 input1 = D2D.GetInput(1);

                // Per channel, RGB = 1 - (hi - lo). With hi 0.8 and lo 0.2 the result is 0.4, and
                // equal values give 1. Alpha comes from the high-percentile input.
                return new Float4(1f - (input1.RGB - input0.RGB), input1.A);
            }
        }
    }
}
