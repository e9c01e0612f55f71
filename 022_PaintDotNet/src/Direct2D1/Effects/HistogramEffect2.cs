using CommunityToolkit.HighPerformance;
using ComputeSharp.D2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Counts the input's pixels into Bins bins for each channel (red, green, blue, alpha; colours
/// taken straight) and publishes the counts as IHistogramData in Output once the whole input has
/// been processed. Pass 1 gathers on the GPU: one compute thread group for each square input tile
/// (2^InputTileSizeLog2 pixels on a side) counts the tile's pixels into shared memory, and writes
/// one row of bins (a count for each channel) for its tile; the analysis results, row by row, are
/// then summed on the CPU.
/// </summary>
internal sealed class HistogramEffect2
    : CustomEffect<HistogramEffect2.Props>,
      IAnalysisEffect
{
    /// <summary>
    /// The most bins the gathering shader's shared memory holds.
    /// </summary>
    internal const int MaxBins = 1024;

    public HistogramEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec binsSpec = new(256, 2, MaxBins);

        private static readonly EffectPropertyValueSpec alphaModeSpec = new(HistogramAlphaMode2.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        /// <summary>
        /// Registered as an analysis effect, which Direct2D requires of an effect whose transform
        /// takes analysis results.
        /// </summary>
        protected internal override EffectRegistrationType GetRegistrationType() => EffectRegistrationType.Analysis;

        protected internal override string GetDisplayName() => "Histogram";

        protected internal override string GetCategory() => EffectCategories.Analysis;

        protected internal override string GetDescription() => "Counts the input's pixels into bins for each channel.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<int> Bins => CreateInt32PropertyAccessor(0, binsSpec);

        /// <summary>
        /// How the input's colours are stored: premultiplied colours are divided by alpha before
        /// they are counted.
        /// </summary>
        public EffectPropertyAccessor<HistogramAlphaMode2> AlphaMode => CreateEnumPropertyAccessor<HistogramAlphaMode2>(1, alphaModeSpec);

        /// <summary>
        /// The counts of the last processed input.
        /// </summary>
        public EffectPropertyAccessor<IHistogramData> Output => CreateObjectRefPropertyAccessor<IHistogramData>(2);
    }

    internal sealed class Impl
        : CustomEffectImpl<Props>
    {
        private Pass1GatherTransform? pass1;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.pass1, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.pass1 = new Pass1GatherTransform(EffectContext, Properties.Output);
            TransformGraph.SetSingleTransformNode(this.pass1);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            this.pass1!.Bins = Math.Clamp(Properties.Bins.GetValue(), 2, MaxBins);
            this.pass1.AlphaMode = Properties.AlphaMode.GetValue();
            base.OnPrepareForRender(changeType);
        }

        /// <summary>
        /// The gathering pass: its output is one row of Bins values (a count for each channel) for
        /// each input tile, the tiles numbered row by row across InputRect.
        /// </summary>
        internal interface IPass1GatherTransform
            : ITransform
        {
            int Bins { get; }

            /// <summary>
            /// The edge of a compute thread group, in threads; each thread visits every
            /// GatherTileSize-th pixel of its tile in each direction.
            /// </summary>
            int GatherTileSize { get; }

            RectInt32 InputRect { get; }

            int InputTileSizeLog2 { get; }
        }

        private sealed class Pass1GatherTransform
            : ComputeTransform,
              IAnalysisTransform,
              IPass1GatherTransform
        {
            private const int gatherTileSize = 16;
            private const int inputTileSizeLog2 = 7;
            private const string shaderEntryPoint = "main";

            private static readonly ShaderID shaderID = Guid.NewGuid();
            private static readonly ReadOnlyMemory<byte> shaderBytecode = D2D1ShaderCompiler2.Build(
                GetShaderHlsl().AsSpan(),
                shaderEntryPoint.AsSpan(),
                D2D1ShaderProfile2.ComputeShader50,
                D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.WarningsAreErrors | D2D1CompileOptions.PackMatrixRowMajor);

            private EffectPropertyAccessor<IHistogramData> outputProperty;
            private RectInt32 inputRect;
            private RectInt32 fullOutputRect;
            private RectInt32? mostRecentOutputRect;
            private long processedArea;
            private long[]? counts;

            public Pass1GatherTransform(IDeviceEffectContext effectContext, in EffectPropertyAccessor<IHistogramData> outputProperty)
                : base(effectContext)
            {
                this.outputProperty = outputProperty;
            }

            protected override void Dispose(bool disposing)
            {
                this.outputProperty = default;
                this.counts = null;
                base.Dispose(disposing);
            }

            public int Bins { get; set; } = 256;

            public HistogramAlphaMode2 AlphaMode { get; set; } = HistogramAlphaMode2.Premultiplied;

            public int GatherTileSize => gatherTileSize;

            public RectInt32 InputRect => this.inputRect;

            public int InputTileSizeLog2 => inputTileSizeLog2;

            public override int InputCount => 1;

            private static int TileSize => 1 << inputTileSizeLog2;

            private int TilesX => (this.inputRect.Width + TileSize - 1) / TileSize;

            private int TilesY => (this.inputRect.Height + TileSize - 1) / TileSize;

            private static string GetShaderHlsl()
            {
                return FormattableString.Invariant(
                    $@"// Input 0 is the source image
Texture2D<float4> InputTexture0 : register(t0);
SamplerState InputSampler0 : register(s0);

// Output: for each output row (an input tile), Bins groups of 4 counts
RWStructuredBuffer<float> Result;

cbuffer systemConstants : register(b0)
{{
    float2 sceneToInput0X;
    float2 sceneToInput0Y;
}}

cbuffer customConstants : register(b1)
{{
    int4 outputRectLTRB : packoffset(c0);
    int4 inputRectLTRB : packoffset(c1);
    int tilesX : packoffset(c2.x);
    int bins : packoffset(c2.y);
    int unpremultiply : packoffset(c2.z);
}}

groupshared uint counts[4 * {MaxBins}];

int2 ConvertInput0SceneToTextureIndex(int2 inputScenePosition)
{{
    int2 index;
    index.x = inputScenePosition.x + (sceneToInput0X[1] / sceneToInput0X[0]);
    index.y = inputScenePosition.y + (sceneToInput0Y[1] / sceneToInput0Y[0]);
    return index;
}}

[numthreads({gatherTileSize}, {gatherTileSize}, 1)]
void {shaderEntryPoint}(
    uint3 groupThreadId : SV_GroupThreadID,
    uint3 groupId : SV_GroupID,
    uint groupIndex : SV_GroupIndex)
{{
    for (uint i = groupIndex; i < 4 * (uint)bins; i += {gatherTileSize * gatherTileSize})
    {{
        counts[i] = 0;
    }}

    GroupMemoryBarrierWithGroupSync();

    uint tileIndex = (uint)outputRectLTRB.y + groupId.y;
    uint2 tile = uint2(tileIndex % (uint)tilesX, tileIndex / (uint)tilesX);
    int2 tileOrigin = inputRectLTRB.xy + (int2)(tile * {TileSize});
    int2 tileEnd = min(tileOrigin + {TileSize}, inputRectLTRB.zw);
    for (int y = tileOrigin.y + (int)groupThreadId.y; y < tileEnd.y; y += {gatherTileSize})
    {{
        for (int x = tileOrigin.x + (int)groupThreadId.x; x < tileEnd.x; x += {gatherTileSize})
        {{
            float4 color = InputTexture0.Load(int3(ConvertInput0SceneToTextureIndex(int2(x, y)), 0));
            if (unpremultiply != 0 && color.a > 0)
            {{
                color.rgb /= color.a;
            }}

            uint4 bin = (uint4)min(saturate(color) * bins, (float)(bins - 1));
            InterlockedAdd(counts[(bin.x * 4) + 0], 1);
            InterlockedAdd(counts[(bin.y * 4) + 1], 1);
            InterlockedAdd(counts[(bin.z * 4) + 2], 1);
            InterlockedAdd(counts[(bin.w * 4) + 3], 1);
        }}
    }}

    GroupMemoryBarrierWithGroupSync();

    uint outputWidth = (uint)(outputRectLTRB.z - outputRectLTRB.x);
    for (uint column = groupIndex; column < outputWidth; column += {gatherTileSize * gatherTileSize})
    {{
        uint src = 4 * ((uint)outputRectLTRB.x + column);
        uint dst = 4 * (column + (groupId.y * outputWidth));
        Result[dst + 0] = (float)counts[src + 0];
        Result[dst + 1] = (float)counts[src + 1];
        Result[dst + 2] = (float)counts[src + 2];
        Result[dst + 3] = (float)counts[src + 3];
    }}
}}");
            }

            protected override void OnSetComputeInfo()
            {
                EffectContext.LoadComputeShader(in shaderID, shaderBytecode.Span);
                ComputeInfo.SetComputeShader(in shaderID);
                base.OnSetComputeInfo();
            }

            /// <summary>
            /// One output row for each input tile, one column for each bin.
            /// </summary>
            protected override void OnMapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                this.inputRect = inputRects[0];
                this.fullOutputRect = this.inputRect.HasArea
                    ? new RectInt32(0, 0, this.Bins, this.TilesX * this.TilesY)
                    : default;

                outputRect = this.fullOutputRect;
                outputOpaqueSubRect = default;

                // Remapping starts a new pass, so any counts from an earlier pass are dropped.
                this.mostRecentOutputRect = null;
                this.processedArea = 0;
            }

            protected override void OnMapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                // Every pixel counts in every bin's total.
                invalidOutputRect = this.fullOutputRect;
            }

            /// <summary>
            /// The rows of tiles that the output rows stand for.
            /// </summary>
            protected override void OnMapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                if (!outputRect.HasArea || this.TilesX == 0)
                {
                    inputRects.Fill(default);
                    return;
                }

                int firstTileRow = outputRect.Top / this.TilesX;
                int lastTileRow = (outputRect.Bottom - 1) / this.TilesX;
                RectInt32 tileRows = new RectInt32(
                    this.inputRect.X,
                    this.inputRect.Y + (firstTileRow * TileSize),
                    this.inputRect.Width,
                    (lastTileRow - firstTileRow + 1) * TileSize);

                inputRects.Fill(RectInt32.Intersect(tileRows, this.inputRect));
            }

            protected override Vector3Int32 OnCalculateThreadgroups(RectInt32 outputRect)
            {
                // The first piece of a pass starts the counts afresh.
                if (!this.mostRecentOutputRect.HasValue && this.processedArea == 0)
                {
                    this.counts = new long[4 * this.Bins];
                }

                this.mostRecentOutputRect = outputRect;

                ReadOnlySpan<int> constants =
                [
                    outputRect.Left, outputRect.Top, outputRect.Right, outputRect.Bottom,
                    this.inputRect.Left, this.inputRect.Top, this.inputRect.Right, this.inputRect.Bottom,
                    this.TilesX, this.Bins, this.AlphaMode == HistogramAlphaMode2.Premultiplied ? 1 : 0, 0,
                ];

                ComputeInfo.SetComputeShaderConstantBuffer(MemoryMarshal.AsBytes(constants));

                // One thread group for each tile, that is for each output row.
                return new Vector3Int32(1, outputRect.Height, 1);
            }

            unsafe void IAnalysisTransform.ProcessAnalysisResults(ExtentPtr<byte> analysisData)
            {
                RectInt32 outputRect = this.mostRecentOutputRect!.Value;
                long expectedSize = checked((long)outputRect.Width * outputRect.Height * 4 * sizeof(float));
                if (analysisData.BufferSize != expectedSize)
                {
                    throw new InternalErrorException($"Mismatched buffer size: {analysisData.BufferSize:N0} (Direct2D) vs. {expectedSize:N0} (gathered)");
                }

                float* pResults = (float*)analysisData.Ptr;
                long[] counts = this.counts!;
                for (int row = 0; row < outputRect.Height; ++row)
                {
                    for (int column = 0; column < outputRect.Width; ++column)
                    {
                        float* pBin = pResults + (4 * ((row * outputRect.Width) + column));
                        int bin = outputRect.Left + column;
                        counts[(bin * 4) + 0] += (long)pBin[0];
                        counts[(bin * 4) + 1] += (long)pBin[1];
                        counts[(bin * 4) + 2] += (long)pBin[2];
                        counts[(bin * 4) + 3] += (long)pBin[3];
                    }
                }

                this.processedArea += outputRect.Area;
                if (this.processedArea > this.fullOutputRect.Area)
                {
                    throw new InternalErrorException($"Too many bins were received: {this.processedArea:N0} (received) vs. {this.fullOutputRect.Area:N0} (expected)");
                }

                if (this.processedArea == this.fullOutputRect.Area)
                {
                    Vector4Int64[] bins = new Vector4Int64[this.Bins];
                    for (int i = 0; i < bins.Length; ++i)
                    {
                        bins[i] = new Vector4Int64(counts[(i * 4) + 0], counts[(i * 4) + 1], counts[(i * 4) + 2], counts[(i * 4) + 3]);
                    }

                    using HistogramData data = new(bins);
                    IHistogramData value = data;
                    this.outputProperty.SetValue(in value);

                    this.mostRecentOutputRect = null;
                    this.processedArea = 0;
                }
                else
                {
                    this.mostRecentOutputRect = null;
                }

                GC.KeepAlive(this);
            }
        }
    }

    /// <summary>
    /// The counts of each bin for each channel (x red, y green, z blue, w alpha); bin i stands for
    /// the intensity i / (Bins - 1). Auto Level counts its histogram on the CPU into one.
    /// </summary>
    internal sealed class HistogramData
        : RefTrackedObject,
          IHistogramData
    {
        private readonly Vector4Int64[] bins;

        public HistogramData(Vector4Int64[] bins)
        {
            this.bins = bins;

            long sumR = 0, sumG = 0, sumB = 0, sumA = 0;
            long maxR = 0, maxG = 0, maxB = 0, maxA = 0;
            double meanR = 0, meanG = 0, meanB = 0, meanA = 0;
            for (int i = 0; i < bins.Length; ++i)
            {
                Vector4Int64 bin = bins[i];
                sumR += bin.X; sumG += bin.Y; sumB += bin.Z; sumA += bin.W;
                maxR = Math.Max(maxR, bin.X); maxG = Math.Max(maxG, bin.Y); maxB = Math.Max(maxB, bin.Z); maxA = Math.Max(maxA, bin.W);
                double intensity = GetBinIntensity(i);
                meanR += bin.X * intensity; meanG += bin.Y * intensity; meanB += bin.Z * intensity; meanA += bin.W * intensity;
            }

            this.SumBinValues = new Vector4Int64(sumR, sumG, sumB, sumA);
            this.MaxBinValue = new Vector4Int64(maxR, maxG, maxB, maxA);
            this.MeanColor = new ColorRgba128Float(
                sumR == 0 ? 0 : (float)(meanR / sumR),
                sumG == 0 ? 0 : (float)(meanG / sumG),
                sumB == 0 ? 0 : (float)(meanB / sumB),
                sumA == 0 ? 0 : (float)(meanA / sumA));
        }

        public IReadOnlyList<Vector4Int64> Bins => this.bins;

        public Vector4Int64 SumBinValues { get; }

        public Vector4Int64 MaxBinValue { get; }

        public ColorRgba128Float MeanColor { get; }

        public float GetBinIntensity(int bin) => bin / (float)(this.bins.Length - 1);

        /// <summary>
        /// For each channel, the intensity of the first bin at which the count so far reaches the
        /// fraction p of all counted pixels.
        /// </summary>
        public ColorRgba128Float GetPercentileColor(float p)
        {
            return new ColorRgba128Float(
                GetPercentile(p, this.SumBinValues.X, static bin => bin.X),
                GetPercentile(p, this.SumBinValues.Y, static bin => bin.Y),
                GetPercentile(p, this.SumBinValues.Z, static bin => bin.Z),
                GetPercentile(p, this.SumBinValues.W, static bin => bin.W));
        }

        private float GetPercentile(float p, long sum, Func<Vector4Int64, long> channel)
        {
            double target = Math.Clamp(p, 0.0f, 1.0f) * (double)sum;
            long count = 0;
            for (int i = 0; i < this.bins.Length; ++i)
            {
                count += channel(this.bins[i]);
                if (count > 0 && count >= target)
                {
                    return GetBinIntensity(i);
                }
            }

            return 1.0f;
        }
    }
}
