/*
 * Builds a chain of Direct2D transforms on every render. An optional border, a conversion to the
 * linear colour context and premultiplication come first, then Iterations quantile passes, then
 * the inverse conversions in reverse order. Each pixel shader pass seeds five P² markers from the
 * pixel and its four direct neighbours and sorts them per channel. It then walks a strided grid
 * over the disk, feeding each sample to the markers, and outputs the middle marker. The shader
 * passes and the helper transforms are created once and reused across renders, and the graph is
 * cleared and rebuilt each time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Collections;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Estimates a percentile of the pixels within a radius, per channel, with the P² quantile
/// estimator (five markers moved by parabolic prediction as the samples stream in), instead of
/// sorting them. The estimate is repeated Iterations times, each pass over the previous one. The
/// pixels are estimated premultiplied (a straight input is premultiplied first and returned
/// straight) and, when an input colour context is given, in its linear form.
/// </summary>
internal sealed partial class MedianApproximationEffect
    : CustomEffect<MedianApproximationEffect.Props>
{
    public MedianApproximationEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props : CustomEffectProperties
    {
        /// <summary>
        /// Each spec holds a default, a minimum and a maximum, and OnPrepareForRender clamps the
        /// read values to the same ranges.
        /// </summary>
        private static readonly EffectPropertyValueSpec radiusSpec = new(10f, 0f, 100f);
        private static readonly EffectPropertyValueSpec percentileSpec = new(0.5f, 0f, 1f);
        private static readonly EffectPropertyValueSpec iterationsSpec = new(1, 1, 20);
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(MedianApproximationEdgeMode.Transparent);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(MedianApproximationAlphaMode.Premultiplied);
        /// <summary>
        /// The minimum of 0.0001 gives a grid step of round(sqrt(10000)) = 100, so the disk is
        /// sampled on a 100-pixel grid.
        /// </summary>
        private static readonly EffectPropertyValueSpec sampleCountPercentSpec = new(0.1f, 0.0001f, 1f);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(0, radiusSpec);

        public EffectPropertyAccessor<float> Percentile => CreateFloatPropertyAccessor(1, percentileSpec);

        public EffectPropertyAccessor<int> Iterations => CreateInt32PropertyAccessor(2, iterationsSpec);

        public EffectPropertyAccessor<MedianApproximationEdgeMode> EdgeMode => CreateEnumPropertyAccessor<MedianApproximationEdgeMode>(3, edgeModeSpec);

        public EffectPropertyAccessor<MedianApproximationAlphaMode> AlphaMode => CreateEnumPropertyAccessor<MedianApproximationAlphaMode>(4, alphaModeSpec);

        public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext => CreateColorContextPropertyAccessor(5);

        /// <summary>
        /// The share of the pixels within the radius that are sampled (0.01 takes about one in a
        /// hundred, on an even grid).
        /// </summary>
        public EffectPropertyAccessor<float> SampleCountPercent => CreateFloatPropertyAccessor(6, sampleCountPercentSpec);
    }

    internal sealed partial class Impl : CustomEffectImpl<Props>
    {
        private EffectTransform<BorderEffect2>? border;
        private EffectTransform<ColorManagementEffect>? toLinear;
        private EffectTransform<ConvertAlphaEffect>? premultiply;
        /// <summary>
        /// Holds one shader transform per iteration, kept across renders so that changing only the
        /// constants reuses the existing transforms.
        /// </summary>
        private PooledArrayList<PixelShaderTransform<QuantileShader>> passes;
        private EffectTransform<ConvertAlphaEffect>? unpremultiply;
        private EffectTransform<ColorManagementEffect>? toInputSpace;

        public Impl()
        {
            this.passes = PooledArrayList<PixelShaderTransform<QuantileShader>>.Get();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The transforms in the list are disposed only on the disposing path, before the
                // list itself is freed.
                DisposableUtil.FreeContents<PixelShaderTransform<QuantileShader>>(this.passes);
            }

            DisposableUtil.Free(ref this.passes, disposing);
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.toLinear, disposing);
            DisposableUtil.Free(ref this.premultiply, disposing);
            DisposableUtil.Free(ref this.unpremultiply, disposing);
            DisposableUtil.Free(ref this.toInputSpace, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // All helper transforms are built once here; OnPrepareForRender decides which of them
            // enter the graph and in what order.
            this.border = new EffectTransform<BorderEffect2>(new BorderEffect2(EffectContext), true);
            this.toLinear = new EffectTransform<ColorManagementEffect>(new ColorManagementEffect(EffectContext), true);
            this.premultiply = new EffectTransform<ConvertAlphaEffect>(new ConvertAlphaEffect(EffectContext), true);
            this.unpremultiply = new EffectTransform<ConvertAlphaEffect>(new ConvertAlphaEffect(EffectContext), true);
            this.toInputSpace = new EffectTransform<ColorManagementEffect>(new ColorManagementEffect(EffectContext), true);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // The property values are clamped again here, so an out-of-range stored value cannot
            // reach the shader.
            float radius = Math.Clamp(Properties.Radius.GetValue(), 0f, 100f);
            float percentile = Math.Clamp(Properties.Percentile.GetValue(), 0f, 1f);
            int iterations = Math.Clamp(Properties.Iterations.GetValue(), 1, 20);
            float sampleCountPercent = Math.Clamp(Properties.SampleCountPercent.GetValue(), 0.0001f, 1f);

            // One sample per step x step cell of the disk.
            int step = Math.Max(1, (int)MathF.Round(MathF.Sqrt(1f / sampleCountPercent)));
            MedianApproximationEdgeMode edgeMode = Properties.EdgeMode.GetValue();
            MedianApproximationAlphaMode alphaMode = Properties.AlphaMode.GetValue();
            using IDeviceColorContext? colorContext = Properties.InputColorContext.GetValue();
            using IDeviceColorContext? linearColorContext = colorContext is null
                ? null
                : EffectContext.CreateLinearizedColorContextOrScRgb(colorContext);

            // The graph is rebuilt from scratch, so options switched off since the last render
            // leave no stale nodes behind.
            TransformGraph.Clear();

            // Each node takes the previous one; the first takes the effect's input.
            ITransformNode? previous = null;
            // Append captures previous by reference, so each call links the new node after the
            // last one and then advances previous.
            void Append(ITransformNode node) => TransformGraph.AppendNode(ref previous, node);

            // Outside the input a complex input reads transparent, so only the other modes need
            // the border effect.
            if (edgeMode != MedianApproximationEdgeMode.Transparent)
            {
                // The cast assumes that MedianApproximationEdgeMode and BorderEdgeMode2 share
                // their numeric values.
                this.border!.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);
                Append(this.border.Transform);
            }

            if (linearColorContext is not null)
            {
                // The conversion runs from the input context into its linearized form; the
                // matching step near the end runs the other way.
                this.toLinear!.Effect.Properties.SourceColorContext.SetValue(colorContext);
                this.toLinear.Effect.Properties.DestinationColorContext.SetValue(linearColorContext);
                Append(this.toLinear.Transform);
            }

            if (alphaMode == MedianApproximationAlphaMode.Straight)
            {
                this.premultiply!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Premultiply);
                Append(this.premultiply.Transform);
            }

            // Surplus passes are disposed before Count is lowered, since lowering it drops them
            // from the list.
            for (int i = iterations; i < this.passes.Count; ++i)
            {
                this.passes[i]?.Dispose();
            }

            // When Count grows, the new slots start null and are filled by the ??= below.
            this.passes.Count = iterations;
            for (int i = 0; i < iterations; ++i)
            {
                this.passes[i] ??= new(EffectContext);
                // Every pass gets the same constants; only its input differs, since each pass
                // reads the previous pass's output.
                this.passes[i].SetConstants(new QuantileShader(radius, percentile, step));
                Append(this.passes[i]);
            }

            if (alphaMode == MedianApproximationAlphaMode.Straight)
            {
                this.unpremultiply!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.UnPremultiply);
                Append(this.unpremultiply.Transform);
            }

            if (linearColorContext is not null)
            {
                this.toInputSpace!.Effect.Properties.SourceColorContext.SetValue(linearColorContext);
                this.toInputSpace.Effect.Properties.DestinationColorContext.SetValue(colorContext);
                Append(this.toInputSpace.Transform);
            }

            // previous is never null here, because at least one pass is always appended
            // (iterations is at least 1).
            TransformGraph.SetOutputNode(previous!);

            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct QuantileShader : IPixelShader<QuantileShader>
        {
            /// <summary>
            /// AutoConstructor generates a constructor taking these fields in this order, which is
            /// the order of the arguments passed in OnPrepareForRender.
            /// </summary>
            private readonly float radius;
            private readonly float percentile;
            private readonly int step;

            static IPixelShaderTransformImpl IPixelShader<QuantileShader>.CreateTransform(in QuantileShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                Float2 position = D2D.GetScenePosition().XY;
                Float4 center = D2D.SampleInputAtPosition(0, position);

                // Five first observations: the plus around the pixel, or the pixel itself five
                // times where the radius holds no neighbour.
                bool plus = this.radius >= 1f;
                Float4 q0 = center, q1 = center, q2 = center, q3 = center, q4 = center;
                if (plus)
                {
                    q1 = D2D.SampleInputAtPosition(0, position + new Float2(-1, 0));
                    q2 = D2D.SampleInputAtPosition(0, position + new Float2(1, 0));
                    q3 = D2D.SampleInputAtPosition(0, position + new Float2(0, -1));
                    q4 = D2D.SampleInputAtPosition(0, position + new Float2(0, 1));
                }

                // After sorting, the markers q0 to q4 sit at sample positions 0 to 4, and n0 is
                // implicitly 0.
                Sort5(ref q0, ref q1, ref q2, ref q3, ref q4);
                Float4 n1 = 1, n2 = 2, n3 = 3, n4 = 4;
                float count = 5;

                // The radius is truncated and rounded down to a multiple of step, so the grid is
                // symmetric and passes through offset 0. For example, radius 10 and step 3 give r
                // = 9 and offsets -9, -6, ..., 9. Any radius below 1 gives r = 0, so only the
                // excluded centre is visited and the pixel itself is returned.
                int r = (int)this.radius / this.step * this.step;
                float radiusSquared = this.radius * this.radius;
                for (int dy = -r; dy <= r; dy += this.step)
                {
                    for (int dx = -r; dx <= r; dx += this.step)
                    {
                        // This skips the four neighbours already counted among the first five
                        // observations. With a step above 1, offsets of ±1 never occur on the
                        // grid, so only the centre is excluded.
                        bool inPlus = plus && (Hlsl.Abs(dx) + Hlsl.Abs(dy) <= 1);
                        // The integer squared distance is compared with the float radius squared,
                        // so a radius of 1.5 also takes the diagonals (2 <= 2.25).
                        if (!inPlus && dx * dx + dy * dy <= radiusSquared && !(dx == 0 && dy == 0))
                        {
                            Float4 x = D2D.SampleInputAtPosition(0, position + new Float2(dx, dy));
                            // count is passed before it is incremented, so Insert sees how many
                            // observations were in before x.
                            Insert(x, this.percentile, count, ref q0, ref q1, ref q2, ref q3, ref q4, ref n1, ref n2, ref n3, ref n4);
                            count += 1;
                        }
                    }
                }

                // q2 is the marker whose desired position is p times the highest position, so it
                // holds the estimate of the requested percentile for each channel.
                return q2;
            }

            /// <summary>
            /// Works per channel, so after sorting, one Float4 may combine channels that came from
            /// different samples.
            /// </summary>
            private static void Order(ref Float4 a, ref Float4 b)
            {
                Float4 lo = Hlsl.Min(a, b);
                b = Hlsl.Max(a, b);
                a = lo;
            }

            /// <summary>
            /// Sorts five values per channel (a network of nine exchanges).
            /// </summary>
            internal static void Sort5(ref Float4 q0, ref Float4 q1, ref Float4 q2, ref Float4 q3, ref Float4 q4)
            {
                Order(ref q0, ref q1);
                Order(ref q3, ref q4);
                Order(ref q2, ref q4);
                Order(ref q2, ref q3);
                Order(ref q1, ref q4);
                Order(ref q0, ref q3);
                Order(ref q0, ref q2);
                Order(ref q1, ref q3);
                Order(ref q1, ref q2);
            }

            /// <summary>
            /// Takes one more observation into the markers (count observations are in; the
            /// outer markers sit at positions 0 and count - 1 of the sorted sample).
            /// </summary>
            internal static void Insert(
                Float4 x, float p, float count,
                ref Float4 q0, ref Float4 q1, ref Float4 q2, ref Float4 q3, ref Float4 q4,
                ref Float4 n1, ref Float4 n2, ref Float4 n3, ref Float4 n4)
            {
                // A marker above the observation moves one position up.
                n1 += 1 - Hlsl.Step(q1, x);
                // Step(q, x) is 1 when x >= q, so a marker moves only when x lies strictly below
                // it, and ties leave it in place.
                n2 += 1 - Hlsl.Step(q2, x);
                n3 += 1 - Hlsl.Step(q3, x);
                // q4 is the maximum after this insertion, so its position always advances.
                n4 += 1;
                // The outer markers hold the running minimum and maximum; q0 stays at position 0.
                q0 = Hlsl.Min(q0, x);
                q4 = Hlsl.Max(q4, x);

                // The desired positions with count + 1 observations.
                float last = count;
                Float4 n0 = 0;
                // The inner markers are adjusted in order, so q2 is adjusted using the already
                // updated q1 and n1, and q3 using the updated q2 and n2.
                Adjust(last * p * 0.5f, q0, ref q1, q2, n0, ref n1, n2);
                Adjust(last * p, q1, ref q2, q3, n1, ref n2, n3);
                Adjust(last * (1 + p) * 0.5f, q2, ref q3, q4, n2, ref n3, n4);
            }

            /// <summary>
            /// Moves a marker at most one position per call, separately for each channel. It moves
            /// up when the desired position is at least 1 above it and the marker above is at least
            /// 2 positions away, and down in the mirror case. Positions therefore stay strictly
            /// increasing, so the divisions below are by at least 1.
            /// </summary>
            private static void Adjust(float desired, Float4 qBelow, ref Float4 q, Float4 qAbove, Float4 nBelow, ref Float4 n, Float4 nAbove)
            {
                Float4 d = desired - n;
                Float4 up = Hlsl.Step(1, d) * Hlsl.Step(2, nAbove - n);
                Float4 down = Hlsl.Step(d, -1) * Hlsl.Step(2, n - nBelow);
                // s is +1, -1 or 0 in each channel.
                Float4 s = up - down;

                Float4 slopeAbove = (qAbove - q) / (nAbove - n);
                Float4 slopeBelow = (q - qBelow) / (n - nBelow);
                // This is the P² parabolic prediction of the marker's height after a move of s.
                Float4 parabolic = q + s / (nAbove - nBelow) * ((n - nBelow + s) * slopeAbove + (nAbove - n - s) * slopeBelow);
                // When the marker moves up, up is 1 and this gives q + slopeAbove; otherwise it
                // gives q - slopeBelow. The value only matters when the marker moves down.
                Float4 linear = q + Hlsl.Lerp(-slopeBelow, slopeAbove, up);
                // Equals 1 only where the parabolic value lies strictly between its neighbouring
                // markers; elsewhere the linear value is used, which keeps the heights in order.
                Float4 inside = (1 - Hlsl.Step(parabolic, qBelow)) * (1 - Hlsl.Step(qAbove, parabolic));

                // Both choices are made without branching: where s is 0 the height is unchanged,
                // and otherwise it becomes the parabolic or the linear value.
                q = Hlsl.Lerp(q, Hlsl.Lerp(linear, parabolic, inside), Hlsl.Abs(s));
                n += s;
            }

            /// <summary>
            /// An unmanaged stdcall entry point that hands effect creation to the ComputeSharp
            /// factory for this shader.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromImpl(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<QuantileShader>(effectImpl);
        }
    }
}
