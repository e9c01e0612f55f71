using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The sample map of Bulge: from the scene positions of its input it gives, for each output
    /// position, the source position to read. Inside the circle of Diameter around Center a point
    /// at distance u (in radii) from the centre reads from the same direction at u·f(u), with
    /// f(u) = exp(−a·(1 − u²)²): f is 1 at the rim and beyond, so the circle meets the untouched
    /// image without a seam, and at the centre it is exp(−a). Strength s gives a = s for a bulge
    /// (s &gt; 0 reads from nearer the centre, which swells it) and a = 0.3·s for a squeeze, so
    /// the full squeeze (−3, a = −0.9) stays one-to-one (that needs a &gt; −1).
    /// </summary>
    internal sealed partial class PdnBulgeSampleMap
        : CustomEffect<PdnBulgeSampleMap.Props>
    {
        private const float squeezeScale = 0.3f;

        public PdnBulgeSampleMap(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Bounds how far a sample can move from its pixel: u·|f(u) − 1| is largest at the centre's
        /// |exp(−a) − 1|, times the radius, rounded up, plus 1. Example: strength 0.45 and diameter
        /// 1000 give 500 · 0.362 = 181.2, so 183 on both axes.
        /// </summary>
        internal static Vector2Int32 GetMaxSampleOffset(float strength, float diameter)
        {
            double a = GetExponentScale(strength);
            double maxOffset = Math.Abs(Math.Exp(-a) - 1.0) * Math.Abs((double)diameter) / 2.0;

            // NaN or very large diameters are capped below int.MaxValue so that adding 1 after
            // rounding cannot overflow.
            if (double.IsNaN(maxOffset) || maxOffset > int.MaxValue - 1)
            {
                maxOffset = int.MaxValue - 1;
            }

            int intMax = 1 + (int)Math.Ceiling(maxOffset);
            return new Vector2Int32(intMax, intMax);
        }

        private static float GetExponentScale(float strength)
        {
            float s = Math.Clamp(strength, -3.0f, 1.0f);
            return s >= 0 ? s : s * squeezeScale;
        }

        private static SampleMapShader CreateShader(Props properties)
        {
            Point2Float center = properties.Center.GetValue();
            float radius = Math.Max(properties.Diameter.GetValue(), 1.0f) / 2.0f;

            return new SampleMapShader(
                GetExponentScale(properties.Strength.GetValue()),
                Safe.As<Point2Float, Float2>(ref center),
                1.0f / radius);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            private static readonly EffectPropertyValueSpec strengthSpec = new(0.45f, -3.0f, 1.0f);
            private static readonly EffectPropertyValueSpec centerSpec = new(new Vector2Float(500.0f, 500.0f));
            private static readonly EffectPropertyValueSpec diameterSpec = new(1000.0f, 1.0f, float.MaxValue);

            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            public EffectInputAccessor ScenePosition => CreateInputAccessor(0);

            public EffectPropertyAccessor<float> Strength => CreateFloatPropertyAccessor(0, strengthSpec);

            public EffectPropertyAccessor<Point2Float> Center => CreatePoint2FloatAsVector2FloatPropertyAccessor(1, centerSpec);

            public EffectPropertyAccessor<float> Diameter => CreateFloatPropertyAccessor(2, diameterSpec);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            private PixelShaderTransform<SampleMapShader>? transform;

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.transform, disposing);
                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // The defaults of the owning effect: strength 0.45, a 1000-pixel circle at (500, 500).
                Properties.Strength.SetValue(0.45f);
                Properties.Center.SetValue(new Point2Float(500.0f, 500.0f));
                Properties.Diameter.SetValue(1000.0f);

                this.transform = new PixelShaderTransform<SampleMapShader>(EffectContext);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                this.transform!.SetConstants(CreateShader(Properties));

                // At zero strength every position reads from itself, so the input passes through.
                if (Properties.Strength.GetValue() == 0.0f)
                {
                    TransformGraph.SetPassthroughGraph(0);
                }
                else
                {
                    TransformGraph.SetSingleTransformNode(this.transform);
                }

                base.OnPrepareForRender(changeType);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SampleMapShader
            : IPixelShader<SampleMapShader>
        {
            private readonly float exponentScale;
            private readonly Float2 center;
            private readonly float invRadius;

            public SampleMapShader(float exponentScale, Float2 center, float invRadius)
            {
                this.exponentScale = exponentScale;
                this.center = center;
                this.invRadius = invRadius;
            }

            static IPixelShaderTransformImpl IPixelShader<SampleMapShader>.CreateTransform(in SampleMapShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetInput(0).XY;
                return new Float4(GetSourcePosition(scenePos, this.center, this.invRadius, this.exponentScale), 0, 1);
            }

            /// <summary>
            /// The position read for <paramref name="scenePos"/>: outside the circle itself, inside
            /// it the centre plus the offset from the centre scaled by exp(−a·(1 − u²)²).
            /// </summary>
            internal static Float2 GetSourcePosition(Float2 scenePos, Float2 center, float invRadius, float exponentScale)
            {
                Float2 delta = scenePos - center;
                float u2 = Hlsl.Dot(delta, delta) * invRadius * invRadius;

                if (u2 >= 1.0f)
                {
                    return scenePos;
                }

                float t = 1.0f - u2;
                return center + (delta * Hlsl.Exp(-exponentScale * t * t));
            }
        }
    }
}
