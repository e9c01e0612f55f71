/*
 * Builds a Direct2D custom effect whose pixel shader reads a scene position from its single input
 * and writes out the source position spherize should sample there. Props exposes that input and
 * three constants. Before each render, Impl rebuilds the shader constants from those values, and
 * it switches to a passthrough graph when Amount is zero. SampleMapShader does the per-pixel
 * mapping inside the Radius disc around Center. PdnSpherizeEffect calls GetMaxSampleOffset to
 * bound how far any pixel's source can lie from it.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed partial class PdnSpherizeSampleMap
        : CustomEffect<PdnSpherizeSampleMap.Props>
    {
        public PdnSpherizeSampleMap(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        internal static Vector2Int32 GetMaxSampleOffset(float amount, float radius)
        {
            // Only the magnitude of Amount matters, so -50 and 50 both give 0.5.
            var fInfluence = Math.Clamp(Math.Abs((double)amount), 0.0, 100.0) / 100.0;

            // Example: Amount 50 and Radius 100 give 0.5 × 0.212 × 100 = 10.6.
            var maxOffset = fInfluence * 0.212 * Math.Abs((double)radius);

            // NaN values, such as those from a NaN radius, and very large values are capped one
            // below int.MaxValue so that adding 1 below cannot overflow.
            if (double.IsNaN(maxOffset) || maxOffset > int.MaxValue - 1)
            {
                maxOffset = int.MaxValue - 1;
            }

            // Rounds up and adds one pixel of margin: 10.6 becomes 11 and then 12, which is used
            // for both axes.
            var intMax = 1 + (int)Math.Ceiling(maxOffset);

            return new Vector2Int32(intMax, intMax);
        }

        /// <summary>
        /// Clamps the values before building constants: Amount to -100..100, and Radius to at least
        /// float.Epsilon so it stays positive before its reciprocal is taken.
        /// </summary>
        private static SampleMapShader CreateShader(Props properties)
        {
            return CreateShader(
                Math.Clamp(properties.Amount.GetValue(), -100.0f, 100.0f),
                properties.Center.GetValue(),
                Math.Max(properties.Radius.GetValue(), float.Epsilon));
        }

        /// <summary>
        /// Amount becomes a fraction in -1..1, and the radius reciprocal is precomputed so the
        /// shader multiplies instead of dividing per pixel; Safe.As reinterprets the Center point
        /// as a Float2.
        /// </summary>
        private static SampleMapShader CreateShader(float amount, Point2Float center, float radius)
        {
            return new SampleMapShader(
                amount / 100.0f,
                Safe.As<Point2Float, Float2>(ref center),
                radius,
                1.0f / radius);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            public Props()
            {
            }

            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            /// <summary>
            /// Input 0 carries scene positions; property indices 0, 1 and 2 are Amount, Center and
            /// Radius.
            /// </summary>
            public EffectInputAccessor ScenePosition => CreateInputAccessor(0);

            public EffectPropertyAccessor<float> Amount => CreateFloatPropertyAccessor(0);

            public EffectPropertyAccessor<Point2Float> Center => CreatePoint2FloatAsVector2FloatPropertyAccessor(1);

            public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(2);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Created in OnInitialize and released in Dispose; OnPrepareForRender refreshes its
            /// constants before each render.
            /// </summary>
            private PixelShaderTransform<SampleMapShader> transform;

            public Impl()
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.transform, disposing);
                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // These defaults match the ones PdnSpherizeEffect registers for its own
                // properties.
                Properties.Amount.SetValue(50.0f);
                Properties.Center.SetValue(new Point2Float(0.0f, 0.0f));
                Properties.Radius.SetValue(100.0f);

                this.transform = new PixelShaderTransform<SampleMapShader>(EffectContext);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                var shader = CreateShader(Properties);
                this.transform.SetConstants(shader);

                // A zero Amount makes the mapping the identity, so the scene-position input passes
                // straight through without running the shader; the constants are still updated
                // above.
                if (Properties.Amount.GetValue() == 0.0f)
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
        [AutoConstructor]
        internal readonly partial struct SampleMapShader
            : IPixelShader<SampleMapShader>
        {
            /// <summary>
            /// twoOverPi scales asin so that the mapped radius is 1 at d = 1, and minRadius guards
            /// the division at the exact center.
            /// </summary>
            private const float twoOverPi = 0.63661975f;
            private const float halfPi = float.Pi * 0.5f;
            private const float minRadius = 1e-6f;

            private readonly float amountFraction;
            private readonly Float2 center;
            private readonly float radius;
            private readonly float invRadius;

            static IPixelShaderTransformImpl IPixelShader<SampleMapShader>.CreateTransform(in SampleMapShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <summary>
            /// Red and green hold the source x and y for this pixel in a 32-bit float buffer; point
            /// filtering on the input keeps positions from being blended with neighbors.
            /// </summary>
            public Float4 Execute()
            {
                var scenePos = D2D.GetInput(0).XY;
                var delta = scenePos - center;
                var sceneRadius = Hlsl.Sqrt(Hlsl.Dot(delta, delta));
                // r is the distance from Center in units of Radius, so r < 1 means the pixel lies
                // inside the affected disc.
                var r = sceneRadius * invRadius;

                var xy = default(Float2);

                if (r < 1.0f)
                {
                    // At the exact center delta is zero, so dividing by minRadius gives a zero
                    // direction instead of NaN.
                    var dir = delta / (Float2)Hlsl.Max(sceneRadius, minRadius);
                    var rSrc = GetMappedRadius(r);

                    // Example: Center (0,0), Radius 100, Amount 50 and scene (50,0) give r = 0.5
                    // and a mapped radius of about 0.417, so the source is (41.7, 0), nearer the
                    // center than the pixel.
                    xy = center + (dir * (rSrc * radius));
                }
                else
                {
                    // Outside the disc each pixel samples its own position, leaving it unchanged.
                    xy = scenePos;
                }

                return new Float4(xy, 0, 1);
            }

            private float GetMappedRadius(float d)
            {
                // Positive amounts use (2/π)·asin(d), which lies below d inside the disc (0.333 at
                // 0.5). Negative amounts use sin(d·π/2), which lies above it (0.707 at 0.5). Both
                // curves give 0 at d = 0 and 1 at d = 1, so the disc edge stays continuous.
                var full = amountFraction >= 0.0f ? twoOverPi * Hlsl.Asin(d) : Hlsl.Sin(d * halfPi);

                // Blends linearly between d and the curve by |amountFraction|; with a fraction of
                // 0.5 and d = 0.5, the positive curve gives 0.5 + (0.333 − 0.5) × 0.5 ≈ 0.417.
                return d + ((full - d) * Hlsl.Abs(amountFraction));
            }

            /// <summary>
            /// Exposed with the stdcall convention for native callers, this creates the Direct2D
            /// effect instance for this shader through CreateEffectUnsafe.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SampleMapShader>(effectImpl);
            }
        }
    }
}
