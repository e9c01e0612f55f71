using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Polar inversion: each point is mirrored through a circle around Center, so that what lay near
/// the centre goes far out and the far parts of the image come in; Amount scales the mirrored
/// distance (a negative amount also turns the result through the centre).
/// </summary>
public sealed partial class PdnPolarInversionEffect
    : CustomEffect<PdnPolarInversionEffect.Props>
{
    public PdnPolarInversionEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec amountSpec = new(1f, -4f, 4f);
        private static readonly EffectPropertyValueSpec radiusSpec = new(100f, 1f, float.MaxValue);
        private static readonly EffectPropertyValueSpec centerSpec = new(new Vector2Float(0f, 0f));
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 5);
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(PdnDistortionEdgeMode.Mirror);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Polar Inversion";

        protected internal override string GetCategory() => EffectCategories.Transform;

        protected internal override string GetDescription() => "Mirrors the image through a circle, turning it inside out.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Amount => CreateFloatPropertyAccessor(0, amountSpec);

        /// <summary>
        /// The radius of the circle of inversion, in pixels: points on it stay where they are at
        /// amount 1.
        /// </summary>
        public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(1, radiusSpec);

        /// <summary>
        /// The centre of the circle of inversion, in scene coordinates.
        /// </summary>
        public EffectPropertyAccessor<Vector2Float> Center => CreateVector2FloatPropertyAccessor(2, centerSpec);

        /// <summary>
        /// Quality q takes q x q samples per pixel.
        /// </summary>
        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(3, qualitySpec);

        public EffectPropertyAccessor<PdnDistortionEdgeMode> EdgeMode => CreateEnumPropertyAccessor<PdnDistortionEdgeMode>(4, edgeModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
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
            this.Properties.Amount.SetValue(1f);
            this.Properties.Radius.SetValue(100f);
            this.Properties.Center.SetValue(new Vector2Float(0f, 0f));
            this.Properties.Quality.SetValue(2);
            this.Properties.EdgeMode.SetValue(PdnDistortionEdgeMode.Mirror);

            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);

            this.TransformGraph.ConnectToEffectInput(0, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float amount = Math.Clamp(this.Properties.Amount.GetValue(), -4f, 4f);
            float radius = Math.Max(this.Properties.Radius.GetValue(), 1f);
            Vector2Float center = this.Properties.Center.GetValue();
            int quality = Math.Clamp(this.Properties.Quality.GetValue(), 1, 5);

            // PdnDistortionEdgeMode has the values of BorderEdgeMode2.
            this.border!.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)this.Properties.EdgeMode.GetValue());

            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new float2(center.X, center.Y),
                amount * radius * radius,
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
        private readonly float scale;
        private readonly int quality;

        public Shader(float2 center, float scale, int quality)
        {
            this.center = center;
            this.scale = scale;
            this.quality = quality;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Where the output point at <paramref name="d"/> from the centre samples from, also from
        /// the centre: the same direction, at <paramref name="scale"/> (amount x radius squared)
        /// divided by its distance. The centre itself, which would go to infinity, is kept from
        /// dividing by zero.
        /// </summary>
        internal static float2 GetSourceOffset(float2 d, float scale)
        {
            float r2 = Hlsl.Max(Hlsl.Dot(d, d), 1e-6f);
            return d * (scale / r2);
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY - new float2(0.5f, 0.5f);
            float4 sum = float4.Zero;
            float step = 1f / quality;

            for (int y = 0; y < this.quality; ++y)
            {
                for (int x = 0; x < this.quality; ++x)
                {
                    float2 sample = position + (new float2(x + 0.5f, y + 0.5f) * step);
                    float2 source = this.center + GetSourceOffset(sample - this.center, this.scale);
                    sum += D2D.SampleInputAtPosition(0, source);
                }
            }

            return sum * (step * step);
        }
    }
}
