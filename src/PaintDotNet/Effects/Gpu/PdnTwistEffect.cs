using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Twist: inside a circle around Center the image is turned about the centre, by Amount degrees at
/// the centre and less towards the rim, where it is left as it is.
/// </summary>
public sealed partial class PdnTwistEffect
    : CustomEffect<PdnTwistEffect.Props>
{
    public PdnTwistEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec amountSpec = new(90f, -7200f, 7200f);
        private static readonly EffectPropertyValueSpec radiusSpec = new(100f, 1f, float.MaxValue);
        private static readonly EffectPropertyValueSpec centerSpec = new(new Vector2Float(0f, 0f));
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 5);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Twist";

        protected internal override string GetCategory() => EffectCategories.Transform;

        protected internal override string GetDescription() => "Turns the image around a centre, most at the centre and not at all at the rim.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// The turn at the centre, in degrees.
        /// </summary>
        public EffectPropertyAccessor<float> Amount => CreateFloatPropertyAccessor(0, amountSpec);

        /// <summary>
        /// The radius of the twisted circle, in pixels.
        /// </summary>
        public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(1, radiusSpec);

        /// <summary>
        /// The centre of the twist, in scene coordinates.
        /// </summary>
        public EffectPropertyAccessor<Vector2Float> Center => CreateVector2FloatPropertyAccessor(2, centerSpec);

        /// <summary>
        /// Quality q takes q x q samples per pixel.
        /// </summary>
        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(3, qualitySpec);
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
            this.Properties.Amount.SetValue(90f);
            this.Properties.Radius.SetValue(100f);
            this.Properties.Center.SetValue(new Vector2Float(0f, 0f));
            this.Properties.Quality.SetValue(2);

            // The turned samples stay within the circle, but the circle may reach past the image:
            // there the edge pixels are repeated.
            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);

            this.TransformGraph.ConnectToEffectInput(0, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float amount = Math.Clamp(this.Properties.Amount.GetValue(), -7200f, 7200f) * (MathF.PI / 180f);
            float radius = Math.Max(this.Properties.Radius.GetValue(), 1f);
            Vector2Float center = this.Properties.Center.GetValue();
            int quality = Math.Clamp(this.Properties.Quality.GetValue(), 1, 5);

            this.border!.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);

            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new float2(center.X, center.Y),
                radius,
                amount,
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
        private readonly float radius;
        private readonly float amount;
        private readonly int quality;

        public Shader(float2 center, float radius, float amount, int quality)
        {
            this.center = center;
            this.radius = radius;
            this.amount = amount;
            this.quality = quality;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Where the output point at <paramref name="d"/> from the centre samples from, also from
        /// the centre: turned by <paramref name="amount"/> radians times the square of how far in
        /// from the rim it lies (all of it at the centre, none at and past the rim).
        /// </summary>
        internal static float2 GetSourceOffset(float2 d, float radius, float amount)
        {
            float r = Hlsl.Length(d);
            if (r >= radius)
            {
                return d;
            }

            float t = 1f - (r / radius);
            float angle = amount * t * t;
            float c = Hlsl.Cos(angle);
            float s = Hlsl.Sin(angle);
            return new float2(d.X * c - d.Y * s, d.X * s + d.Y * c);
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
                    float2 source = this.center + GetSourceOffset(sample - this.center, this.radius, this.amount);
                    sum += D2D.SampleInputAtPosition(0, source);
                }
            }

            return sum * (step * step);
        }
    }
}
