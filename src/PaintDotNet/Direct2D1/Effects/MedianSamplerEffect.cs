/*
 * Computes, for each output pixel, a chosen percentile (the median by default) of the input values
 * found at a caller-supplied list of integer sampling offsets, implemented as a Direct2D custom
 * effect with an internal transform graph. OnInitialize must run first: it creates every node and
 * fixes the shared front of the graph, which runs from the effect input through a bounds prefix to
 * a border effect. OnPrepareForRender then finds the offsets' bounding rectangle and run-length
 * encodes the offsets. It wires either one min/max pixel shader (percentile 0 or 1) or a min/max
 * stage feeding a HiLo compute pass, ending at a crop transform. The compute transforms apply
 * their input filter only once compute info exists, and map rectangles through HiLoTransform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class MedianSamplerEffect
    : CustomEffect<MedianSamplerEffect.Props>
{
    internal const int MaxRadius = 100;

    /// <summary>
    /// The highest supported value for <see cref="Props.PrecisionBits"/>.
    /// </summary>
    internal const int MaxPrecisionBits = 32;

    /// <summary>
    /// The default value for <see cref="Props.PrecisionBits"/>.
    /// </summary>
    internal const int DefaultPrecisionBits = 8;

    public MedianSamplerEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Properties exposed to callers. Each accessor is addressed by a fixed index: 0 is the offsets
    /// blob, then 1 percentile, 2 precision bits, 3 dynamic range and 4 edge mode.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Percentile defaults to 0.5 and is bounded to 0..1; OnPrepareForRender clamps it again
        /// before use.
        /// </summary>
        private static readonly EffectPropertyValueSpec percentileSpec = new(0.5f, 0f, 1f);
        /// <summary>
        /// Precision bits default to 8 within 1..32. In Auto mode this value also selects the
        /// min/max strategy.
        /// </summary>
        private static readonly EffectPropertyValueSpec precisionBitsSpec = new(DefaultPrecisionBits, 1, MaxPrecisionBits);
        private static readonly EffectPropertyValueSpec dynamicRangeSpec = new(MedianBlurDynamicRange.Auto);
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(MedianBlurEdgeMode.Transparent);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// The offsets are stored as a blob and read back as a list; an empty list makes the effect
        /// a passthrough.
        /// </summary>
        public EffectPropertyAccessor<IReadOnlyList<Vector2Int32>> SamplingOffsets => CreateReadOnlyListAsBlobPropertyAccessor<Vector2Int32>(0);

        public EffectPropertyAccessor<float> Percentile => CreateFloatPropertyAccessor(1, percentileSpec);

        public EffectPropertyAccessor<int> PrecisionBits => CreateInt32PropertyAccessor(2, precisionBitsSpec);

        public EffectPropertyAccessor<MedianBlurDynamicRange> DynamicRange => CreateEnumPropertyAccessor<MedianBlurDynamicRange>(3, dynamicRangeSpec);

        public EffectPropertyAccessor<MedianBlurEdgeMode> EdgeMode => CreateEnumPropertyAccessor<MedianBlurEdgeMode>(4, edgeModeSpec);
    }

    internal sealed partial class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Computes the rectangle handed to the linked crop transform from the input rectangle, so
        /// that the output extent follows the sampling footprint when edges are transparent.
        /// </summary>
        private sealed class OutputCropPrefixTransform
            : BoundsAdjustmentPrefixTransform
        {
            /// <summary>
            /// Gets or sets the rectangle that all sampling offsets were constructed from.
            /// </summary>
            public RectInt32 SamplingRect { get; set; } = RectInt32.Zero;
            /// <summary>
            /// Set together with SamplingRect on every prepare that has offsets, so both match the
            /// current border setting.
            /// </summary>
            public BorderEdgeMode2 EdgeMode { get; set; }

            /// <summary>
            /// For transparent edges, sampling can reach outside the input, so the output is
            /// widened by the sampling rectangle. Other edge modes keep the input rectangle
            /// unchanged.
            /// </summary>
            protected override void MapInputRectToBoundsAdjustmentOutputRect(
                RectInt32 inputRect,
                out RectInt32 outputRect)
            {
                if (this.EdgeMode == BorderEdgeMode2.Transparent)
                {
                    // The work is done in 64-bit rectangles so that shifting and widening a very
                    // large input rect cannot overflow. Example: input (0,0,100,100) with
                    // SamplingRect (-2,-2,5,5) becomes (-2,-2,100,100) here.
                    var offsetInput = RectInt64.Offset(inputRect, SamplingRect.Location);
                    // Continuing the example, the rectangle grows by the sampling width and height
                    // to (-2,-2,105,105).
                    var biasedOffsetInput = new RectInt64(
                        offsetInput.Location,
                        width: offsetInput.Width + SamplingRect.Width,
                        height: offsetInput.Height + SamplingRect.Height);

                    // Clamping to the logically infinite 32-bit rectangle keeps the following
                    // narrowing cast within Int32 range.
                    var intersectInput = RectInt64.Intersect(biasedOffsetInput, RectInt32.LogicallyInfinite);
                    outputRect = (RectInt32)intersectInput;
                }
                else
                {
                    outputRect = inputRect;
                }
            }
        }

        /// <summary>
        /// Graph nodes are created once in OnInitialize and released in Dispose; the null-forgiving
        /// initializers rely on that order.
        /// </summary>
        private OutputCropPrefixTransform outputCropPrefixTransform = null!;
        private EffectTransform<BorderEffect2> border = null!;
        private EffectTransform<BoxFilterEffect> minMaxValueFast = null!;
        private MinMaxAccurate2xF16ComputeTransform minMaxValueAccurate = null!;
        private EffectTransform<UnpackFloat16Effect> minValueFrom2xF16 = null!;
        private EffectTransform<UnpackFloat16Effect> maxValueFrom2xF16 = null!;
        private HiLoComputeTransform hiLoComputeTransform = null!;
        private EffectTransform<PixelShaderEffect<HiLoP0orP1Shader>> hiLoP0orP1Shader = null!;

        /// <summary>
        /// The final node in both render paths. Its rectangle is driven by
        /// OutputCropPrefixTransform.
        /// </summary>
        private IBoundsAdjustmentTransform outputCropTransform = null!;

        /// <summary>
        /// Releases every node this effect created before the base class tears down the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.outputCropPrefixTransform!, disposing);
            DisposableUtil.Free(ref this.border!, disposing);
            DisposableUtil.Free(ref this.minMaxValueFast!, disposing);
            DisposableUtil.Free(ref this.minMaxValueAccurate!, disposing);
            DisposableUtil.Free(ref this.minValueFrom2xF16!, disposing);
            DisposableUtil.Free(ref this.maxValueFrom2xF16!, disposing);
            DisposableUtil.Free(ref this.hiLoComputeTransform!, disposing);
            DisposableUtil.Free(ref this.hiLoP0orP1Shader!, disposing);
            DisposableUtil.Free(ref this.outputCropTransform!, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed part of the graph. Connections that depend on the percentile and
        /// dynamic range are made later, in OnPrepareForRender.
        /// </summary>
        protected override void OnInitialize()
        {
            // Set default property values
            Properties.Percentile.SetValue(0.5f);
            // These values match the property specs' defaults.
            Properties.PrecisionBits.SetValue(DefaultPrecisionBits);
            Properties.DynamicRange.SetValue(MedianBlurDynamicRange.Auto);
            Properties.EdgeMode.SetValue(MedianBlurEdgeMode.Transparent);

            this.outputCropPrefixTransform = new OutputCropPrefixTransform();
            TransformGraph.AddNode(this.outputCropPrefixTransform);

            this.border = TransformGraph.AddNode(new BorderEffect2(EffectContext), preferPoolRetention: true);

            this.minMaxValueFast = TransformGraph.AddNode(new BoxFilterEffect(EffectContext), preferPoolRetention: true);
            // The fast path packs min and max into one two-half-float result, which the two unpack
            // nodes split apart.
            this.minMaxValueFast.Effect.Properties.Operation.SetValue(BoxFilterOperation.MinMaxFloat16);

            this.minMaxValueAccurate = new MinMaxAccurate2xF16ComputeTransform(EffectContext);
            TransformGraph.AddNode(this.minMaxValueAccurate);

            this.minValueFrom2xF16 = TransformGraph.AddNode(new UnpackFloat16Effect(EffectContext), preferPoolRetention: true);
            // The Low half is read as the minimum and the High half as the maximum. Both unpack
            // nodes feed HiLoComputeTransform inputs 1 and 2.
            this.minValueFrom2xF16.Effect.Properties.Channel.SetValue(UnpackFloat16Channel.Low);

            this.maxValueFrom2xF16 = TransformGraph.AddNode(new UnpackFloat16Effect(EffectContext), preferPoolRetention: true);
            this.maxValueFrom2xF16.Effect.Properties.Channel.SetValue(UnpackFloat16Channel.High);

            this.hiLoComputeTransform = new HiLoComputeTransform(EffectContext);
            TransformGraph.AddNode(this.hiLoComputeTransform);

            this.hiLoP0orP1Shader = TransformGraph.AddNode(new PixelShaderEffect<HiLoP0orP1Shader>(EffectContext), preferPoolRetention: true);

            // Created with an empty rectangle. The prefix transform is linked to it next, so the
            // rectangle computed in MapInputRectToBoundsAdjustmentOutputRect can drive the crop.
            this.outputCropTransform = this.EffectContext.CreateBoundsAdjustmentTransform(RectInt32.Zero);
            this.outputCropPrefixTransform.SetBoundsAdjustmentTransform(this.outputCropTransform);
            TransformGraph.AddNode(this.outputCropTransform);

            // The effect input flows through the prefix transform into the border effect. Every
            // consumer below reads the bordered image on its input 0.
            TransformGraph.ConnectToEffectInput(0, this.outputCropPrefixTransform, 0);
            TransformGraph.ConnectNode(this.outputCropPrefixTransform, this.border, 0);
            TransformGraph.ConnectNode(this.border, this.minMaxValueFast, 0);
            TransformGraph.ConnectNode(this.border, this.minMaxValueAccurate, 0);
            TransformGraph.ConnectNode(this.border, this.hiLoComputeTransform, 0);
            TransformGraph.ConnectNode(this.border, this.hiLoP0orP1Shader, 0);

            base.OnInitialize();
        }

        /// <summary>
        /// Reads and clamps the properties, then rewires the graph and pushes the per-render data.
        /// It runs on each prepare, so wiring and shader data always reflect the current
        /// properties.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Percentile is clamped to 0..1 and precision bits to 1..MaxPrecisionBits, so
            // out-of-range values are pinned rather than rejected.
            IReadOnlyList<Vector2Int32> samplingOffsets = Properties.SamplingOffsets.GetValue();
            float percentile = Math.Clamp(Properties.Percentile.GetValue(), 0.0f, 1.0f);
            int precisionBits = Math.Clamp(Properties.PrecisionBits.GetValue(), 1, MaxPrecisionBits);
            var dynamicRange = Properties.DynamicRange.GetValue();
            var edgeMode = Properties.EdgeMode.GetValue();

            if (samplingOffsets.Count == 0)
            {
                // With no offsets there is nothing to sample, so input 0 is passed straight to the
                // output.
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                // Bounding box of all offsets. The extreme starting values ensure the first offset
                // sets every edge.
                float left = float.MaxValue;
                float top = float.MaxValue;
                float right = float.MinValue;
                float bottom = float.MinValue;

                foreach (var offset in samplingOffsets)
                {
                    var samplingOffset = offset;
                    left = Math.Min(left, samplingOffset.X);
                    top = Math.Min(top, samplingOffset.Y);
                    right = Math.Max(right, samplingOffset.X);
                    bottom = Math.Max(bottom, samplingOffset.Y);
                }

                // The +1 makes each offset cover a full texel. Example: offsets (-1,0),(0,0),(1,0)
                // give edges -1,0,2,1, which is rect x -1, y 0, width 3, height 1.
                var samplingRect = RectDouble.FromEdges(left, top, right + 1, bottom + 1);
                var samplingRectInt32 = samplingRect.Int32Bound;

                // Auto picks Fast when precisionBits is above 6 (so the default 8 gives Fast) and
                // Accurate at 6 or fewer. Explicit choices pass through unchanged.
                var effectiveDynamicRange = dynamicRange == MedianBlurDynamicRange.Auto
                    ? precisionBits > 6
                        ? MedianBlurDynamicRange.Fast
                        : MedianBlurDynamicRange.Accurate
                    : dynamicRange;

                // The prefix transform and the border effect receive the same edge mode, cast
                // numerically from MedianBlurEdgeMode to BorderEdgeMode2.
                this.outputCropPrefixTransform.SamplingRect = samplingRectInt32;
                this.outputCropPrefixTransform.EdgeMode = (BorderEdgeMode2)edgeMode;
                this.border.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);

                // Holds the run-length encoded offsets, one Vector4Float per horizontal run.
                using var roleRunCoords = PooledNativeList<Vector4Float>.Get();

                // Sorting by row and then column places horizontally adjacent offsets next to each
                // other, so they can merge into runs.
                var orderedSamplingOffsets = samplingOffsets
                        .OrderBy(v => v.Y)
                        .ThenBy(v => v.X)
                        .ToArray();

                // The run being built, or null before the first offset.
                Vector4Float? spanStart = null;
                foreach (var samplingOffset in orderedSamplingOffsets)
                {
                    if (spanStart is null)
                    {
                        // Integers are bit-cast into the float lanes, so X, Y and the length (Z)
                        // reach the shader as exact int bit patterns. W is unused and set to zero.
                        spanStart = new Vector4Float(
                            Unsafe.BitCast<int, float>(samplingOffset.X),
                            Unsafe.BitCast<int, float>(samplingOffset.Y),
                            Unsafe.BitCast<int, float>(1),
                            0.0f);
                    }
                    else
                    {
                        var spanStartValue = spanStart.Value;
                        int spanStartX = Unsafe.BitCast<float, int>(spanStartValue.X);
                        int spanStartY = Unsafe.BitCast<float, int>(spanStartValue.Y);
                        int spanStartLength = Unsafe.BitCast<float, int>(spanStartValue.Z);

                        // An offset extends the run only if it sits in the same row directly after
                        // the run's end. Example: (0,0),(1,0),(2,0),(0,1) yield runs (0,0,len 3)
                        // and (0,1,len 1).
                        if (samplingOffset.Y == spanStartY && samplingOffset.X == (spanStartX + spanStartLength))
                        {
                            spanStart = new Vector4Float(
                                spanStartValue.X,
                                spanStartValue.Y,
                                Unsafe.BitCast<int, float>(spanStartLength + 1),
                                0.0f);
                        }
                        else
                        {
                            // A row change or a gap closes the current run. A duplicate offset
                            // also fails the adjacency test, so it starts its own run.
                            roleRunCoords.Add(spanStartValue);
                            spanStart = new Vector4Float(
                                Unsafe.BitCast<int, float>(samplingOffset.X),
                                Unsafe.BitCast<int, float>(samplingOffset.Y),
                                Unsafe.BitCast<int, float>(1),
                                0.0f);
                        }
                    }
                }

                // The last open run has no following offset to close it, so it is flushed here.
                if (spanStart is not null)
                {
                    roleRunCoords.Add(spanStart.Value);
                    spanStart = null;
                }

                // samplingCount counts the original offsets, including duplicates, not the runs.
                using var roleRuns = roleRunCoords.AcquireExtent();
                var samplingCount = samplingOffsets.Count;
                // Point sampling makes integer offsets read exact texels, without interpolation
                // between neighbours.
                var inputFilter = TextureFilter.MinMagMipPoint;

                // Case of median 0.0 is equivalent to minimum
                // Case of median 1.0 is equivalent to maximum
                // Use special case to simply select HiLo instead of computing the
                // result in order to avoid unnecessary computation
                if (percentile <= 0.0f || percentile >= 1.0f)
                {
                    // A 1D texture of the runs, point-filtered and clamped, bound as the shader's
                    // resource texture 1. The using releases this local at the end of the branch.
                    using var rleData = new PixelShaderResourceTexture1D(roleRuns.Extent, TextureFilter.MinMagMipPoint, ExtendMode.Clamp, null);

                    hiLoP0orP1Shader.Effect.Properties.ResourceTexture(1).SetValue(rleData);
                    // selectMinOrMax is true when the percentile is 0, which the comment above
                    // equates with the minimum. The rect is bit-cast to Int4 to fit the shader
                    // constants, and CreateTransform casts it back.
                    hiLoP0orP1Shader.Effect.Properties.Constants.SetValue(
                        new HiLoP0orP1Shader(
                            selectMinOrMax: percentile <= 0.0,
                            Unsafe.BitCast<RectInt32, ComputeSharp.Int4>(samplingRectInt32)));

                    // Sample RLEd offsets appropriately
                    hiLoP0orP1Shader.Effect.Properties.InputDescriptionOverrides.SetValue([
                        new InputDescriptionOverride(0, inputFilter, null),
                    ]);

                    TransformGraph.ConnectNode(this.hiLoP0orP1Shader, this.outputCropTransform, 0);
                }
                else
                {
                    // Both cases feed the same unpack nodes into HiLoComputeTransform inputs 1 and
                    // 2; only the min/max source differs.
                    switch (effectiveDynamicRange)
                    {
                        case MedianBlurDynamicRange.Fast:
                        {
                            TransformGraph.ConnectNode(this.minMaxValueFast, this.minValueFrom2xF16, 0);
                            TransformGraph.ConnectNode(this.minMaxValueFast, this.maxValueFrom2xF16, 0);
                            TransformGraph.ConnectNode(this.minValueFrom2xF16, this.hiLoComputeTransform, 1);
                            TransformGraph.ConnectNode(this.maxValueFrom2xF16, this.hiLoComputeTransform, 2);
                            // The fast path gives the box filter the whole bounding rectangle,
                            // while the accurate path below receives the runs themselves.
                            this.minMaxValueFast.Effect.Properties.Box.SetValue(samplingRectInt32);
                            break;
                        }

                        case MedianBlurDynamicRange.Accurate:
                        {
                            TransformGraph.ConnectNode(this.minMaxValueAccurate, this.minValueFrom2xF16, 0);
                            TransformGraph.ConnectNode(this.minMaxValueAccurate, this.maxValueFrom2xF16, 0);
                            TransformGraph.ConnectNode(this.minValueFrom2xF16, this.hiLoComputeTransform, 1);
                            TransformGraph.ConnectNode(this.maxValueFrom2xF16, this.hiLoComputeTransform, 2);
                            this.minMaxValueAccurate.SetData(samplingRectInt32, roleRuns);
                            this.minMaxValueAccurate.SetInputFilter(inputFilter);
                            break;
                        }

                        default:
                            // Reached only if DynamicRange holds a value other than Auto, Fast or
                            // Accurate.
                            throw ExceptionUtil.InvalidEnumArgumentException(effectiveDynamicRange);
                    }

                    // The target is the count scaled by the percentile, computed in double and
                    // then narrowed. Example: 9 offsets at 0.5 give 4.5; 25 offsets at 0.25 give
                    // 6.25.
                    this.hiLoComputeTransform.SetData((float)(samplingCount * (double)percentile), precisionBits, samplingRectInt32, roleRuns);
                    this.hiLoComputeTransform.SetInputFilter(inputFilter);
                    TransformGraph.ConnectNode(this.hiLoComputeTransform, this.outputCropTransform, 0);
                }

                // Both branches end at the crop transform, so the output node is the same
                // whichever path was wired.
                TransformGraph.SetOutputNode(this.outputCropTransform);
            }

            base.OnPrepareForRender(changeType);
        }

        private sealed partial class MinMaxAccurate2xF16ComputeTransform
            : ComputeTransform
        {
            private static readonly ShaderID shaderID;
            private static readonly string hlslSource;
            private static readonly Lazy<ReadOnlyMemory<byte>> bytecodeLazy;

            private const string shaderEntryPoint = "Execute";
            /// <summary>
            /// Each thread covers threadSizeX texels, so one group spans 64 × 3 = 192 texels in X
            /// and 1 in Y.
            /// </summary>
            private const int numThreadsX = 64;
            private const int numThreadsY = 1;
            private const int threadSizeX = 3;
            private const int threadSizeY = 1;

            /// <summary>
            /// Padded to 16 bytes because HLSL constant buffers are laid out in 16-byte registers.
            /// The only field is the offset count.
            /// </summary>
            [StructLayout(LayoutKind.Explicit, Size = 16)]
            private readonly struct ShaderConstants(int samplingOffsetsLength)
            {
                [FieldOffset(0x00)]
                public readonly int samplingOffsetsLength = samplingOffsetsLength;
            }

            /// <summary>
            /// Compiles the HLSL source with the compute shader 5.0 profile inside a Systrace
            /// event, so compilation time shows in traces.
            /// </summary>
            private static ReadOnlyMemory<byte> BuildShader()
            {
                using var systrace = Systrace.BeginEvent(nameof(MedianSamplerEffect) + "." + nameof(MinMaxAccurate2xF16ComputeTransform) + "." + nameof(BuildShader));
                return D2D1ShaderCompiler2.Build(hlslSource, shaderEntryPoint, D2D1ShaderProfile2.ComputeShader50, D2D1CompileOptions.Default);
            }

            /// <summary>
            /// Applied to input 0. It starts as linear, and OnPrepareForRender sets point
            /// filtering.
            /// </summary>
            private TextureFilter inputFilter = TextureFilter.MinMagMipLinear;
            /// <summary>
            /// ComputeInfo can be used only after OnSetComputeInfo. Until then SetInputFilter just
            /// records the filter, and this flag lets it be applied later.
            /// </summary>
            private bool hasComputeInfo = false;
            /// <summary>
            /// Supplies the rectangle mapping. The Map* overrides require it to be non-null when
            /// they run.
            /// </summary>
            private HiLoTransform? transform;

            private bool loaded = false;

            public MinMaxAccurate2xF16ComputeTransform(IDeviceEffectContext effectContext)
                : base(effectContext)
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.transform, disposing);

                base.Dispose(disposing);
            }

            /// <summary>
            /// Its single input is the bordered image.
            /// </summary>
            public override int InputCount => 1;

            /// <summary>
            /// Applies any filter recorded before compute info existed.
            /// </summary>
            protected override void OnSetComputeInfo()
            {
                this.hasComputeInfo = true;
                UpdateInputFilter();
                base.OnSetComputeInfo();
            }

            public void SetInputFilter(TextureFilter filter)
            {
                inputFilter = filter;
                UpdateInputFilter();
            }

            /// <summary>
            /// Only input 0's description is set here.
            /// </summary>
            private void UpdateInputFilter()
            {
                if (hasComputeInfo)
                {
                    ComputeInfo.SetInputDescription(0, inputFilter);
                }
            }

            /// <summary>
            /// Rectangle mapping is delegated to HiLoTransform, so this pass maps rectangles the
            /// same way as the other HiLo nodes.
            /// </summary>
            protected override void OnMapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                this.transform.NotNull("this.transform").MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
            }

            protected override void OnMapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                this.transform.NotNull("this.transform").MapOutputRectToInputRects(outputRect, inputRects);
            }

            protected override void OnMapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                this.transform.NotNull("this.transform").MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
            }

            /// <summary>
            /// Ceiling division over the group footprint. Example: an output 1000 wide and 500 tall
            /// gives (1000+191)/192 = 6 groups across and 500 down.
            /// </summary>
            protected override Vector3Int32 OnCalculateThreadgroups(RectInt32 outputRect)
            {
                var threadGroupSizeInTexels = new Vector2Int32(numThreadsX * threadSizeX, numThreadsY * threadSizeY);
                var width = (outputRect.Width + threadGroupSizeInTexels.X - 1) / threadGroupSizeInTexels.X;
                var height = (outputRect.Height + threadGroupSizeInTexels.Y - 1) / threadGroupSizeInTexels.Y;
                return new Vector3Int32(width, height, 1);
            }
        }

        private sealed partial class HiLoComputeTransform
            : ComputeTransform
        {
            private static readonly ShaderID hiLo2aryShaderID;
            private static readonly string hiLo2aryHlslSource;

            /// <summary>
            /// The float and two ints use bytes 0 through 11. The rect starts at 0x10 so it
            /// occupies a whole 16-byte register, leaving bytes 0x0C–0x0F as padding.
            /// </summary>
            [StructLayout(LayoutKind.Explicit, Size = 32)]
            private readonly struct ShaderConstants
            {
                public ShaderConstants(float targetArea, int iterations, int samplingOffsetsLength, RectInt32 samplingRectXYWH)
                {
                    this.targetArea = targetArea;
                    this.iterations = iterations;
                    this.samplingOffsetsLength = samplingOffsetsLength;
                    this.samplingRectXYWH = samplingRectXYWH;
                }

                [FieldOffset(0x00)]
                public readonly float targetArea;

                [FieldOffset(0x04)]
                public readonly int iterations;

                [FieldOffset(0x08)]
                public readonly int samplingOffsetsLength;

                [FieldOffset(0x10)]
                public readonly RectInt32 samplingRectXYWH;
            }

            private static readonly Lazy<ReadOnlyMemory<byte>> hiLo2aryBytecodeLazy;

            private const string shaderEntryPoint = "Execute";
            private const int numThreadsX = 64;
            private const int numThreadsY = 1;
            private const int threadSizeX = 3;
            private const int threadSizeY = 1;

            /// <summary>
            /// Compiles the HiLo HLSL with the compute shader 5.0 profile, traced through Systrace
            /// like the min/max shader.
            /// </summary>
            private static ReadOnlyMemory<byte> BuildHiLo2aryShader()
            {
                using var systrace = Systrace.BeginEvent(nameof(MedianSamplerEffect) + "." + nameof(HiLoComputeTransform) + "." + nameof(BuildHiLo2aryShader));
                return D2D1ShaderCompiler2.Build(hiLo2aryHlslSource, shaderEntryPoint, D2D1ShaderProfile2.ComputeShader50, D2D1CompileOptions.Default);
            }

            private TextureFilter inputFilter = TextureFilter.MinMagMipLinear;
            private bool hasComputeInfo = false;
            private HiLoTransform? transform;

            private bool loaded2ary = false;

            public HiLoComputeTransform(IDeviceEffectContext effectContext)
                : base(effectContext)
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.transform, disposing);

                base.Dispose(disposing);
            }

            /// <summary>
            /// Input 0 is the bordered image, input 1 the minimum and input 2 the maximum, as wired
            /// in OnPrepareForRender.
            /// </summary>
            public override int InputCount => 3;

            protected override void OnSetComputeInfo()
            {
                this.hasComputeInfo = true;
                UpdateInputFilter();
                base.OnSetComputeInfo();
            }

            public void SetInputFilter(TextureFilter filter)
            {
                inputFilter = filter;
                UpdateInputFilter();
            }

            /// <summary>
            /// Only input 0, the image read at the sampling offsets, gets the configured filter
            /// here; the min and max inputs are left untouched.
            /// </summary>
            private void UpdateInputFilter()
            {
                if (hasComputeInfo)
                {
                    ComputeInfo.SetInputDescription(0, inputFilter);
                }
            }

            protected override void OnMapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                this.transform.NotNull("this.transform").MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
            }

            protected override void OnMapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                this.transform.NotNull("this.transform").MapOutputRectToInputRects(outputRect, inputRects);
            }

            protected override void OnMapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                this.transform.NotNull("this.transform").MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
            }

            /// <summary>
            /// Uses the same 192 × 1 texel group footprint and ceiling division as the min/max
            /// transform.
            /// </summary>
            protected override Vector3Int32 OnCalculateThreadgroups(RectInt32 outputRect)
            {
                var threadGroupSizeInTexels = new Vector2Int32(numThreadsX * threadSizeX, numThreadsY * threadSizeY);
                var width = (outputRect.Width + threadGroupSizeInTexels.X - 1) / threadGroupSizeInTexels.X;
                var height = (outputRect.Height + threadGroupSizeInTexels.Y - 1) / threadGroupSizeInTexels.Y;
                return new Vector3Int32(width, height, 1);
            }

        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipLinear)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct HiLoP0orP1Shader
            : IPixelShader<HiLoP0orP1Shader>
        {
            /// <summary>
            /// True selects the percentile-0 result and false the percentile-1 result, as set from
            /// the percentile in OnPrepareForRender.
            /// </summary>
            private readonly bool selectMinOrMax;
            /// <summary>
            /// RectInt32 bit-cast into an Int4 as X, Y, width, height.
            /// </summary>
            private readonly Int4 samplingRectXYWH; // XYWH

            /// <summary>
            /// Excluded from the generated constructor because it is bound as resource texture 1,
            /// not passed as a constant.
            /// </summary>
            [AutoConstructorIgnore]
            [D2DResourceTextureIndex(1)]
            private readonly D2D1ResourceTexture1D<Float4> samplingOffsetsRle;

            /// <summary>
            /// Gives Direct2D a rect mapper built from the same sampling rectangle the shader uses.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<HiLoP0orP1Shader>.CreateTransform(in HiLoP0orP1Shader shader)
            {
                var rectXYWH = Unsafe.BitCast<Int4, RectInt32>(shader.samplingRectXYWH);
                return new HiLoTransform(rectXYWH);
            }

            /// <summary>
            /// Unmanaged stdcall entry point that Direct2D can call to create this shader's effect.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<HiLoP0orP1Shader>(effectImpl);
            }
        }

        private sealed partial class HiLoTransform
            : RefTrackedObject, IPixelShaderTransformImpl
        {
            /// <summary>
            /// Bounding rectangle of the sampling offsets, fixed at construction.
            /// </summary>
            private readonly RectInt32 samplingRect;

            public HiLoTransform(RectInt32 samplingRect)
            {
                this.samplingRect = samplingRect;
            }

            /// <summary>
            /// The output rectangle is derived only from input 0, through MapInvalidRect.
            /// </summary>
            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                MapInvalidRect(0, inputRects[0], out outputRect);
                // An empty opaque sub-rectangle means no part of the output is reported as opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            /// <summary>
            /// Each input gets the rectangle that MapInvalidRect yields for the output rect at that
            /// input's index, so the same mapping serves both directions.
            /// </summary>
            public void MapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                for (int inputIndex = 0; inputIndex < inputRects.Length; ++inputIndex)
                {
                    MapInvalidRect(inputIndex, outputRect, out inputRects[inputIndex]);
                }
            }
        }
    }
}
