using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A lens blur: every pixel becomes the even average of the disk of the radius around it, the
/// hard-edged disk an out-of-focus lens draws (a Gaussian weighs the centre more). The disk is
/// sampled on concentric rings, ring i holding 6*i samples so that each sample stands for the
/// same area; Quality sets how many rings a radius gets.
/// </summary>
public sealed partial class BokehBlurEffect
    : CustomEffect<BokehBlurEffect.Props>
{
    public const float RadiusMax = 250f;
    public const int QualityMin = 1;
    public const int QualityMax = 5;

    public BokehBlurEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec radiusSpec = new(10f, 0f, RadiusMax);
        private static readonly EffectPropertyValueSpec qualitySpec = new(3, QualityMin, QualityMax);
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(BokehBlurEdgeMode.Transparent);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(BokehBlurAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(0, radiusSpec);

        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(1, qualitySpec);

        public EffectPropertyAccessor<BokehBlurEdgeMode> EdgeMode => CreateEnumPropertyAccessor<BokehBlurEdgeMode>(2, edgeModeSpec);

        public EffectPropertyAccessor<BokehBlurAlphaMode> AlphaMode => CreateEnumPropertyAccessor<BokehBlurAlphaMode>(3, alphaModeSpec);
    }

    internal sealed partial class Impl : CustomEffectImpl<Props>
    {
        private EffectTransform<BorderEffect2>? border;
        private EffectTransform<ConvertAlphaEffect>? premultiply;
        private PixelShaderTransform<DiskShader>? disk;
        private EffectTransform<ConvertAlphaEffect>? unpremultiply;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.premultiply, disposing);
            DisposableUtil.Free(ref this.disk, disposing);
            DisposableUtil.Free(ref this.unpremultiply, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.border = new EffectTransform<BorderEffect2>(new BorderEffect2(EffectContext), true);
            this.premultiply = new EffectTransform<ConvertAlphaEffect>(new ConvertAlphaEffect(EffectContext), true);
            this.disk = new PixelShaderTransform<DiskShader>(EffectContext);
            this.unpremultiply = new EffectTransform<ConvertAlphaEffect>(new ConvertAlphaEffect(EffectContext), true);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float radius = Math.Clamp(Properties.Radius.GetValue(), 0f, RadiusMax);
            int quality = Math.Clamp(Properties.Quality.GetValue(), QualityMin, QualityMax);
            BokehBlurEdgeMode edgeMode = Properties.EdgeMode.GetValue();
            BokehBlurAlphaMode alphaMode = Properties.AlphaMode.GetValue();

            TransformGraph.Clear();

            ITransformNode? previous = null;
            void Append(ITransformNode node) => TransformGraph.AppendNode(ref previous, node);

            // Outside the input a complex input reads transparent, so only the other modes need
            // the border effect.
            if (edgeMode != BokehBlurEdgeMode.Transparent)
            {
                this.border!.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);
                Append(this.border.Transform);
            }

            // Straight colours are averaged premultiplied, so transparent pixels add no colour.
            if (alphaMode == BokehBlurAlphaMode.Straight)
            {
                this.premultiply!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Premultiply);
                Append(this.premultiply.Transform);
            }

            this.disk!.SetConstants(new DiskShader(radius, GetRingCount(radius, quality)));
            Append(this.disk);

            if (alphaMode == BokehBlurAlphaMode.Straight)
            {
                this.unpremultiply!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.UnPremultiply);
                Append(this.unpremultiply.Transform);
            }

            TransformGraph.SetOutputNode(previous!);

            base.OnPrepareForRender(changeType);
        }

        /// <summary>
        /// One ring per pixel of radius, but at most 8 rings per quality step (a radius of 30 at
        /// quality 3 gets 24 rings, 1801 samples); a radius below half a pixel gets none.
        /// </summary>
        internal static int GetRingCount(float radius, int quality)
        {
            return radius < 0.5f ? 0 : Math.Clamp((int)MathF.Ceiling(radius), 1, 8 * quality);
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipLinear)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct DiskShader : IPixelShader<DiskShader>
        {
            private readonly float radius;
            private readonly int rings;

            static IPixelShaderTransformImpl IPixelShader<DiskShader>.CreateTransform(in DiskShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                Float2 position = D2D.GetScenePosition().XY;
                Float4 sum = D2D.SampleInputAtPosition(0, position);
                for (int ring = 1; ring <= this.rings; ++ring)
                {
                    float ringRadius = this.radius * ring / this.rings;
                    int count = 6 * ring;
                    for (int i = 0; i < count; ++i)
                    {
                        // Each ring turns by half a step against the one inside it.
                        float angle = 6.2831853f * (i + 0.5f * ring) / count;
                        sum += D2D.SampleInputAtPosition(0, position + ringRadius * new Float2(Hlsl.Cos(angle), Hlsl.Sin(angle)));
                    }
                }

                return sum / GetSampleCount(this.rings);
            }

            /// <summary>
            /// The centre and 6*i samples on ring i: 1 + 3*rings*(rings + 1).
            /// </summary>
            internal static float GetSampleCount(int rings)
            {
                return 1 + 3 * rings * (rings + 1);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromImpl(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<DiskShader>(effectImpl);
        }
    }
}
