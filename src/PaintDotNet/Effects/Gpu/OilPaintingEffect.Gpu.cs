/*
 * Applies an oil-painting filter on the GPU through a Direct2D custom effect whose transform graph
 * runs, in order, a bounds prefix, an input alpha conversion, a border extension, a mode compute
 * shader, an output alpha conversion and a final bounds crop. OnInitialize builds and wires that
 * chain once, and OnPrepareForRender must run after it, because it reads the properties and
 * updates every node before each render. The kernel is sent to the shader as one run-length row
 * per kernel line, packed as integer bits in float4 texels. For each output pixel, the shader
 * builds a histogram of pixel intensities and averages the colors that fall in the most common
 * bin.
 */
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;

#nullable enable

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnOilPaintingEffect
    : CustomEffect<PdnOilPaintingEffect.Props>
{
    /// <summary>
    /// The factory is only forwarded to the base class; all graph setup happens later, in
    /// Impl.OnInitialize.
    /// </summary>
    public PdnOilPaintingEffect(PaintDotNet.Direct2D1.IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Bounds the brush size spec and the clamp in OnPrepareForRender, and sizes the shader's
    /// groupshared offset array at 2*50+1 = 101 entries, which is one entry for each kernel row at
    /// the largest radius.
    /// </summary>
    internal const int MaxRadius = 50;

    /// <summary>
    /// Each accessor's index (0 to 4) is the property slot it reads and writes, so the indices must
    /// stay distinct and in step with the value specs beside them.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Each call returns a new Impl, which then owns its own transform graph nodes.
        /// </summary>
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName() => PdnResources.GetString("OilPaintingEffect.Name");
        protected internal override string GetCategory() => EffectCategories.Filter;
        protected internal override string GetAuthor() => "Paint.NET";
        protected internal override string GetDescription() => "Transforms the image to appear as if it was drawn with oil paints.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Default 10 with a range of 1 to MaxRadius; a fractional size is rounded up to a whole
        /// radius when rendering.
        /// </summary>
        private static readonly EffectPropertyValueSpec brushSizeSpec = new(10f, 1f, (float)MaxRadius);

        public EffectPropertyAccessor<float> BrushSize => CreateFloatPropertyAccessor(0, brushSizeSpec);

        /// <summary>
        /// Default 51 with a range of 4 to 256; the upper bound matches the shader's fixed
        /// bins[256] histogram array, since this value becomes numBins.
        /// </summary>
        private static readonly EffectPropertyValueSpec granularitySpec = new(51, 4, 256);

        public EffectPropertyAccessor<int> Granularity => CreateInt32PropertyAccessor(1, granularitySpec);

        /// <summary>
        /// The enum specs give no minimum or maximum, so OnPrepareForRender handles the enum values
        /// itself and throws on an unknown kernel shape.
        /// </summary>
        private static readonly EffectPropertyValueSpec kernelShapeSpec = new(PdnOilPaintingKernelShape.Circle, null, null);

        public EffectPropertyAccessor<PdnOilPaintingKernelShape> KernelShape => CreateEnumPropertyAccessor<PdnOilPaintingKernelShape>(2, kernelShapeSpec);

        private static readonly EffectPropertyValueSpec edgeModeSpec = new(PdnOilPaintingEdgeMode.Clamp, null, null);

        public EffectPropertyAccessor<PdnOilPaintingEdgeMode> EdgeMode => CreateEnumPropertyAccessor<PdnOilPaintingEdgeMode>(3, edgeModeSpec);

        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnOilPaintingAlphaMode.Premultiplied, null, null);

        public EffectPropertyAccessor<PdnOilPaintingAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnOilPaintingAlphaMode>(4, alphaModeSpec);
    }

    /// <summary>
    /// Owns the graph nodes as fields so OnPrepareForRender can reconfigure them on each render
    /// without rebuilding the chain.
    /// </summary>
    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Every field is null until OnInitialize runs; OnPrepareForRender assumes that order and
        /// dereferences them with the null-forgiving operator.
        /// </summary>
        private OutputCropPrefixTransform? outputCropPrefixTransform;
        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private EffectTransform<BorderEffect2>? border;
        private ModeComputeTransform? mode;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;
        private IBoundsAdjustmentTransform? outputCropTransform;

        public Impl()
        {
        }

        /// <summary>
        /// Frees each node field, which also nulls it through the ref parameter, before letting the
        /// base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref outputCropPrefixTransform, disposing);
            DisposableUtil.Free(ref convertInputAlpha, disposing);
            DisposableUtil.Free(ref border, disposing);
            DisposableUtil.Free(ref mode, disposing);
            DisposableUtil.Free(ref convertOutputAlpha, disposing);
            DisposableUtil.Free(ref outputCropTransform, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the defaults first so the effect has valid values even if the host sets nothing,
        /// then creates each node and links them into a single linear chain from effect input 0 to
        /// the crop transform.
        /// </summary>
        protected override unsafe void OnInitialize()
        {
            Properties.BrushSize.SetValue(10f);
            Properties.Granularity.SetValue(51);
            Properties.KernelShape.SetValue(PdnOilPaintingKernelShape.Circle);
            Properties.EdgeMode.SetValue(PdnOilPaintingEdgeMode.Clamp);
            Properties.AlphaMode.SetValue(PdnOilPaintingAlphaMode.Premultiplied);

            // The prefix transform is created before the crop transform because it must be added
            // to the graph first and then linked to the crop it drives.
            this.outputCropPrefixTransform = new();
            this.TransformGraph.AddNode(outputCropPrefixTransform);

            // With addRef: true, the node that AddNode returns is stored in a field and released
            // in Dispose.
            this.convertInputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), addRef: true);
            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), addRef: true);
            this.mode = new(this.EffectContext);
            this.TransformGraph.AddNode(this.mode);
            this.convertOutputAlpha = this.TransformGraph.AddNode(new ConvertAlphaEffect(this.EffectContext), addRef: true);

            // Created with an empty rectangle; the real output bounds come from the prefix
            // transform's mapping once it is linked to this transform.
            outputCropTransform = EffectContext.CreateBoundsAdjustmentTransform(RectInt32.Zero);
            outputCropPrefixTransform.SetBoundsAdjustmentTransform(outputCropTransform);
            TransformGraph.AddNode(outputCropTransform);

            // Connect the input to the graph
            this.TransformGraph.ConnectToEffectInput(0, outputCropPrefixTransform);
            // Wires the chain: the prefix feeds the input alpha conversion, then the border, the
            // mode shader, the output alpha conversion and finally the crop.
            this.TransformGraph.ConnectNode(outputCropPrefixTransform, this.convertInputAlpha);
            this.TransformGraph.ConnectNode(convertInputAlpha, this.border);
            this.TransformGraph.ConnectNode(this.border, this.mode);
            this.TransformGraph.ConnectNode(this.mode, this.convertOutputAlpha);
            this.TransformGraph.ConnectNode(this.convertOutputAlpha, this.outputCropTransform);

            base.OnInitialize();
        }

        /// <summary>
        /// Reads and clamps all properties, then either switches to a passthrough or pushes the
        /// radius, edge mode, alpha modes and the new kernel table into the nodes.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // The clamp allows 0 even though the spec minimum is 1, so a brush size of 0 falls
            // through to the passthrough branch below.
            float radiusExact = float.Clamp(Properties.BrushSize.GetValue(), 0, MaxRadius);
            int granularity = int.Clamp(Properties.Granularity.GetValue(), 4, 256);
            PdnOilPaintingKernelShape kernelShape = Properties.KernelShape.GetValue();
            PdnOilPaintingEdgeMode edgeMode = Properties.EdgeMode.GetValue();
            PdnOilPaintingAlphaMode alphaMode = Properties.AlphaMode.GetValue();

            // Rounds up to a whole pixel radius: a brush size of 2.3 gives a radius of 3, that is,
            // a 7-pixel-wide kernel.
            int radius = (int)Math.Ceiling(radiusExact);

            if (radius <= 0)
            {
                // With a zero radius no filtering happens, so effect input 0 is sent straight to
                // the output.
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                // The prefix transform needs the same radius and edge mode as the border so it can
                // grow the crop by the right margin in Transparent mode.
                outputCropPrefixTransform!.Radius = radius;
                outputCropPrefixTransform!.EdgeMode = (BorderEdgeMode2)edgeMode;
                // The input conversion and the output conversion below always use opposite modes,
                // so the shader works in one alpha space and the result is converted back.
                convertInputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == PdnOilPaintingAlphaMode.Premultiplied ? ConvertAlphaMode.Premultiplied : ConvertAlphaMode.Straight);
                // The cast from PdnOilPaintingEdgeMode to BorderEdgeMode2 depends on the two enums
                // sharing underlying values.
                border!.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);

                // A pooled list is used for the kernel rows; the finally block returns it even if
                // building the kernel or uploading it throws.
                PooledNativeList<Vector4Float> samplingOffsetsRle = PooledNativeList<Vector4Float>.Get();

                try
                {
                    switch (kernelShape)
                    {
                        case PdnOilPaintingKernelShape.Circle:
                            {
                                // This equals (r + 0.5)^2 rounded, so the disc reaches half a
                                // pixel beyond the radius; for r = 2, (25 + 2) / 4 = 6, which
                                // gives rows of length 3, 5, 5, 5, 3.
                                int threshold = ((radius * 2 + 1) * (radius * 2 + 1) + 2) / 4;

                                // Every row has at least x = 0 inside the disc, because r*r never
                                // exceeds the threshold of about r*r + r, so effX is always set
                                // and len is at least 1.
                                for (int y = -radius; y <= radius; ++y)
                                {
                                    int effX = int.MaxValue;
                                    int len = 0;

                                    // For a fixed y, the points inside the disc form one
                                    // contiguous span in x, so the smallest x and a count are
                                    // enough to describe the row.
                                    for (int x = -radius; x <= radius; ++x)
                                    {
                                        if (x * x + y * y <= threshold)
                                        {
                                            effX = int.Min(effX, x);
                                            ++len;
                                        }
                                    }

                                    // The integer bits are stored as float bits so the shader can
                                    // recover the exact values with asint; the fourth channel is
                                    // unused.
                                    samplingOffsetsRle.Add(
                                        new Vector4Float(
                                            BitConverter.Int32BitsToSingle(effX),
                                            BitConverter.Int32BitsToSingle(y),
                                            BitConverter.Int32BitsToSingle(len),
                                            0));
                                }
                            }

                            break;

                        // Each row spans the full width, from -radius with length 2r+1, giving
                        // 2r+1 rows in total, the same row count as the circle.
                        case PdnOilPaintingKernelShape.Square:
                            {
                                for (int i = -radius; i <= radius; ++i)
                                {
                                    samplingOffsetsRle.Add(
                                        new Vector4Float(
                                            BitConverter.Int32BitsToSingle(-radius),
                                            BitConverter.Int32BitsToSingle(i),
                                            BitConverter.Int32BitsToSingle(2 * radius + 1),
                                            0
                                        ));
                                }
                            }

                            break;

                        default:
                            // Any kernel shape other than Circle or Square throws, which leaves
                            // the previous shader data in place.
                            throw ExceptionUtil.InvalidEnumArgumentException(kernelShape, nameof(kernelShape));
                    }

                    using ExtentPtrHandle<Vector4Float> samplingOffsetsHandle = samplingOffsetsRle.AcquireExtent();

                    // The constants give the shader the bin count and the row count; the rectangle
                    // from -radius to +radius is the kernel footprint that ModeTransform uses for
                    // its rectangle mapping.
                    this.mode!.SetData(
                        new ModeComputeTransform.ShaderConstants(
                            granularity,
                            samplingOffsetsRle.Count,
                            RectInt32.FromEdges(-radius, -radius, radius, radius)),
                        samplingOffsetsHandle.Extent);

                    // The reverse of the input conversion, so pixels leave the graph in the same
                    // alpha mode they arrived in.
                    convertOutputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == PdnOilPaintingAlphaMode.Premultiplied ? ConvertAlphaMode.Straight : ConvertAlphaMode.Premultiplied);
                    // Selects the crop transform as the output again on every non-passthrough
                    // render, so a render that follows a passthrough one goes back to using the
                    // full chain.
                    TransformGraph.SetOutputNode(outputCropTransform!);
                }
                finally
                {
                    // Returns the pooled buffer once SetData has finished with the kernel data.
                    samplingOffsetsRle.Dispose();
                }
            }

            // The base class is called on both branches, after the graph has been updated.
            base.OnPrepareForRender(changeType);
        }
    }

    /// <summary>
    /// Gives the crop transform its bounds: in Transparent edge mode, the output can extend up to
    /// Radius pixels past the input, because the kernel spreads color into the transparent border;
    /// in other modes the output keeps the input bounds.
    /// </summary>
    private sealed class OutputCropPrefixTransform
        : BoundsAdjustmentPrefixTransform
    {
        public OutputCropPrefixTransform()
        {
        }

        /// <summary>
        /// Set by Impl.OnPrepareForRender before each render; it should equal the radius used by
        /// the border and the kernel.
        /// </summary>
        public int Radius { get; set; }

        public BorderEdgeMode2 EdgeMode { get; set; }

        /// <summary>
        /// Input (0,0)-(100,100) with a Radius of 10 in Transparent mode maps to
        /// (-10,-10)-(110,110).
        /// </summary>
        protected override void MapInputRectToBoundsAdjustmentOutputRect(RectInt32 inputRect, out RectInt32 outputRect)
        {
            if (EdgeMode == BorderEdgeMode2.Transparent)
            {
                // The inflation is done in 64-bit so that rectangles near the int range cannot
                // overflow before the intersection brings them back within
                // RectInt32.LogicallyInfinite.
                RectInt64 rect64 = RectInt64.Inflate(inputRect, Radius, Radius);
                rect64 = RectInt64.Intersect(rect64, (RectInt64)RectInt32.LogicallyInfinite);
                outputRect = (RectInt32)rect64;
            }
            else
            {
                outputRect = inputRect;
            }
        }
    }

    /// <summary>
    /// Runs the mode shader: SetData uploads the constants and the kernel texture and replaces the
    /// ModeTransform used for rectangle mapping, and OnCalculateThreadgroups sizes the dispatch for
    /// the 4-by-1 pixel strip that each thread writes.
    /// </summary>
    private sealed class ModeComputeTransform
        : ComputeTransform
    {
        /// <summary>
        /// Null until the first SetData call, so the rectangle-mapping overrides below cannot work
        /// before SetData has run.
        /// </summary>
        private ModeTransform? transform = null;

        /// <summary>
        /// A new id is generated once per process at type initialization and shared by every
        /// instance, which all load the same bytecode under it.
        /// </summary>
        private static readonly ShaderID shaderID = Guid.NewGuid();
        private const string shaderEntryPoint = "Execute";

        /// <summary>
        /// Each thread group is 1 thread wide and 32 threads tall.
        /// </summary>
        private const int numThreadsX = 1;
        private const int numThreadsY = 32;

        /// <summary>
        /// Each thread writes a horizontal strip of 4 pixels, so one thread group covers a 4 by 32
        /// pixel block.
        /// </summary>
        private const int threadSizeX = 4;
        private const int threadSizeY = 1;

        /// <summary>
        /// The doubled braces are string.Format escapes. The numbered slots insert the groupshared
        /// size (101), the group shape, the entry point, the offset-copy split and the pixels per
        /// thread. With numThreadsX at 1, every thread copies the whole kernel table into shared
        /// memory. The histogram uses strict '&gt;' comparisons, so on ties the lowest bin wins.
        /// The colors summed are premultiplied, and the sum is divided by the winning count (at
        /// least 1). For each later pixel in the strip, every row drops the sample that left on the
        /// left and adds the one that entered on the right, which keeps the histogram up to date
        /// without a full rebuild.
        /// </summary>
        private static readonly string hlslSource = string.Format(
            CultureInfo.InvariantCulture,
            """
            // Input 0 is the source image
            Texture2D<float4> InputTexture0 : register(t0);
            SamplerState InputSampler0 : register(s0);

            // Output
            RWTexture2D<float4> OutputTexture;

            // Sampling offsets as [int dx, dy, len] tuples (run-length encoding, i.o.w.)
            Texture1D<float4> samplingOffsetsRle : register(t3);
            SamplerState __sampler__samplingOffsetsRle : register(s3);
                
            // These are default constants passed by D2D. See PixelShader and VertexShader
            // projects for how to pass custom values into a shader.
            cbuffer systemConstants : register(b0)
            {{
                int4 resultRect; // Represents the input rectangle to the shader
                int2 outputOffset;
                float2 sceneToInput0X;
                float2 sceneToInput0Y;
            }};

            // The image does not necessarily begin at (0,0) on InputTexture. The shader needs
            // to use the coefficients provided by Direct2D to map the requested image data to
            // where it resides on the texture.
            float2 ConvertInput0SceneToTexelSpace(float2 inputScenePosition)
            {{
                float2 ret;
                ret.x = inputScenePosition.x * sceneToInput0X[0] + sceneToInput0X[1];
                ret.y = inputScenePosition.y * sceneToInput0Y[0] + sceneToInput0Y[1];
                return ret;
            }}
                
            float4 SampleInput0AtPosition(float2 pos)
            {{
                return InputTexture0.SampleLevel(InputSampler0, ConvertInput0SceneToTexelSpace(pos), 0);
            }}
                
            uint numBins;
            uint samplingOffsetsLength;
            int4 samplingRectXYWH;

            // Shared memory for loading the samplingOffsets
            groupshared float4 tgsmSamplingOffsetsRle[{0}];
                
            float GetIntensity(float3 rgb)
            {{
                return dot(rgb, float3(0.299, 0.587, 0.114));
            }}

            [numthreads({1}, {2}, 1)]
            void {3}(
                uint3 dispatchThreadId : SV_DispatchThreadID,
                uint3 groupThreadId : SV_GroupThreadID,
                uint3 groupId : SV_GroupID, 
                uint groupIndex : SV_GroupIndex)
            {{
                // Read sampling offsets RLE list into threadgroup shared memory
                uint sorBegin = (samplingOffsetsLength * groupThreadId.x) / {4};
                uint sorCount = (samplingOffsetsLength + {5}) / {6};
                uint sorEnd = sorBegin + sorCount;
                for (uint sori = sorBegin; sori < sorEnd; ++sori)
                {{
                    tgsmSamplingOffsetsRle[sori] = samplingOffsetsRle[sori];
                }}
                GroupMemoryBarrierWithGroupSync();

                int imageWidth = resultRect[2] - resultRect[0];
                int imageHeight = resultRect[3] - resultRect[1];
                int2 imageSize = int2(imageWidth, imageHeight);
                int2 imageOffset = dispatchThreadId.xy * int2({7}, {8});
                /*if (any(imageOffsetTL >= imageSize))
                {{
                    return;
                }}*/
                
                int2 scenePosPx = imageOffset + resultRect.xy;
                float2 scenePos = scenePosPx + float2(0.5f, 0.5f);                
                int2 outputPos = scenePosPx + outputOffset;

                uint bins[256];
                for (uint i = 0; i < numBins; ++i)
                {{
                    bins[i] = 0;
                }}

                // Build the histogram for the first pixel
                for (sori = 0; sori < samplingOffsetsLength; ++sori)
                {{
                    int3 dxdyLen = asint(tgsmSamplingOffsetsRle[sori].xyz);
                    int dxBegin = dxdyLen.x;
                    float dy = dxdyLen.y;
                    int len = dxdyLen.z;
                    int dxEnd = dxBegin + len;

                    for (int dx = dxBegin; dx < dxEnd; ++dx)
                    {{
                        float2 offset = float2(dx, dy);
                        float2 pos = offset + scenePos;
                        float4 s = SampleInput0AtPosition(pos);
                        float si = GetIntensity(s.rgb);
                        uint bin = saturate(si) * (numBins - 1);
                        ++bins[bin];
                    }}
                }}

                // Figure out which intensity we want
                uint maxBin = 0;
                uint maxBinValue = bins[0];
                for (i = 1; i < numBins; ++i)
                {{
                    uint binValue = bins[i];
                    bool isLarger = binValue > maxBinValue;
                    maxBin = isLarger ? i : maxBin;
                    maxBinValue = isLarger ? binValue : maxBinValue;
                }}

                // Second pass, gather all the pixels with that intensity
                float4 sum = 0;
                for (sori = 0; sori < samplingOffsetsLength; ++sori)
                {{
                    int3 dxdyLen = asint(tgsmSamplingOffsetsRle[sori].xyz);
                    int dxBegin = dxdyLen.x;
                    float dy = dxdyLen.y;
                    int len = dxdyLen.z;
                    int dxEnd = dxBegin + len;
                
                    for (int dx = dxBegin; dx < dxEnd; ++dx)
                    {{
                        float2 offset = float2(dx, dy);
                        float2 pos = offset + scenePos;
                        float4 s = SampleInput0AtPosition(pos);
                        float si = GetIntensity(s.rgb);
                        uint bin = saturate(si) * (numBins - 1);
                        sum += (bin == maxBin) ? float4(s.rgb * s.a, s.a) : 0;
                    }}
                }}

                // Write the first output pixel
                OutputTexture[outputPos] = sum / max(1, maxBinValue);
                
                // Next, do the remaining pixels incrementally
                for (uint pi = 1; pi < {9}; ++pi)
                {{
                    // Subtract the left edge of the previous pixel, add the right edge of the new pixel
                    for (sori = 0; sori < samplingOffsetsLength; ++sori)
                    {{
                        int3 dxdyLen = asint(tgsmSamplingOffsetsRle[sori].xyz);
                        int dxBegin = dxdyLen.x + pi;
                        float dy = dxdyLen.y;
                        int len = dxdyLen.z;

                        float2 posLeft = scenePos + float2(dxBegin - 1, dy);
                        float4 sLeft = SampleInput0AtPosition(posLeft);
                        float siLeft = GetIntensity(sLeft.rgb);
                        uint binLeft = saturate(siLeft) * (numBins - 1);
                        --bins[binLeft];

                        float2 posRight = scenePos + float2(dxBegin + len - 1, dy);
                        float4 sRight = SampleInput0AtPosition(posRight);
                        float siRight = GetIntensity(sRight.rgb);
                        uint binRight = saturate(siRight) * (numBins - 1);
                        ++bins[binRight];
                    }}

                    // Figure out which intensity we want
                    maxBin = 0;
                    maxBinValue = bins[0];
                    for (i = 1; i < numBins; ++i)
                    {{
                        uint binValue = bins[i];
                        bool isLarger = binValue > maxBinValue;
                        maxBin = isLarger ? i : maxBin;
                        maxBinValue = isLarger ? binValue : maxBinValue;
                    }}

                    // Second pass, gather all the pixels with that intensity
                    sum = 0;
                    for (sori = 0; sori < samplingOffsetsLength; ++sori)
                    {{
                        int3 dxdyLen = asint(tgsmSamplingOffsetsRle[sori].xyz);
                        int dxBegin = dxdyLen.x + pi;
                        float dy = dxdyLen.y;
                        int len = dxdyLen.z;
                        int dxEnd = dxBegin + len;
                
                        for (int dx = dxBegin; dx < dxEnd; ++dx)
                        {{
                            float2 offset = float2(dx, dy);
                            float2 pos = offset + scenePos;
                            float4 s = SampleInput0AtPosition(pos);
                            float si = GetIntensity(s.rgb);
                            uint bin = saturate(si) * (numBins - 1);
                            sum += (bin == maxBin) ? float4(s.rgb * s.a, s.a) : 0;
                        }}
                    }}

                    // Write the output pixel
                    OutputTexture[outputPos + int2(pi, 0)] = sum / max(1, maxBinValue);
                }}
            }}
            """,
            MaxRadius * 2 + 1,
            numThreadsX,
            numThreadsY,
            shaderEntryPoint,
            numThreadsX,
            numThreadsX - 1,
            numThreadsX,
            threadSizeX,
            threadSizeY,
            threadSizeX);

        /// <summary>
        /// Compiled once at type initialization from the formatted source; because warnings are
        /// treated as errors, an edit to the source that causes a warning makes type initialization
        /// throw.
        /// </summary>
        private static readonly ReadOnlyMemory<byte> bytecode = D2D1ShaderCompiler2.Build(
            hlslSource.AsSpan(),
            shaderEntryPoint.AsSpan(),
            D2D1ShaderProfile2.ComputeShader50,
            ComputeSharp.D2D1.D2D1CompileOptions.PackMatrixRowMajor | ComputeSharp.D2D1.D2D1CompileOptions.OptimizationLevel3 | ComputeSharp.D2D1.D2D1CompileOptions.WarningsAreErrors);

        /// <summary>
        /// Matches the shader globals numBins, samplingOffsetsLength and samplingRectXYWH; the int4
        /// starts at offset 16 because HLSL constant packing does not let a 16-byte vector cross a
        /// 16-byte register boundary, which makes the total 32 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 32)]
        public readonly unsafe struct ShaderConstants
        {
            [FieldOffset(0)]
            public readonly int numBins;

            [FieldOffset(4)]
            public readonly int samplingOffsetsLength;

            [FieldOffset(16)]
            public readonly RectInt32 samplingRectXYWH;

            public ShaderConstants(int numBins, int samplingOffsetsLength, RectInt32 samplingRectXYWH)
            {
                this.numBins = numBins;
                this.samplingOffsetsLength = samplingOffsetsLength;
                this.samplingRectXYWH = samplingRectXYWH;
            }
        }

        public ModeComputeTransform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref transform, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the image to be filtered is an input; the kernel table is bound separately as a
        /// resource texture.
        /// </summary>
        public override int InputCount => 1;

        /// <summary>
        /// Must run before the first render, and again whenever the kernel changes, because the
        /// mapping overrides depend on the ModeTransform it creates.
        /// </summary>
        public void SetData(ShaderConstants shaderConstants, ExtentPtr<Vector4Float> samplingOffsetsRle)
        {
            // Views the single struct as its 32 raw bytes so that the layout fixed by the explicit
            // offsets is exactly what the shader receives.
            ComputeInfo.SetComputeShaderConstantBuffer(ReadOnlySpan.Create(ref shaderConstants, 1).AsBytes());

            // Builds one four-channel float32 texel per kernel row with nearest filtering, so
            // integer bits stored as floats are read back unchanged; checked turns a length that
            // does not fit into an OverflowException.
            using var samplingOffsetsTexture = EffectContext.CreateResourceTexture1D(
                null,
                checked(samplingOffsetsRle.Length),
                bufferPrecision: BufferPrecision.Float32,
                channelDepth: ChannelDepth.Four,
                filter: TextureFilter.Nearest,
                extendMode: ExtendMode.Clamp,
                samplingOffsetsRle.Cast<byte>());

            // Slot 3 matches register(t3), which the shader declares for samplingOffsetsRle.
            ComputeInfo.SetResourceTexture(3, samplingOffsetsTexture);

            // Replaces the previous ModeTransform so that rectangle mapping follows the new kernel
            // footprint.
            this.transform = this.transform.ReplaceRef(new ModeTransform(shaderConstants.samplingRectXYWH));
        }

        protected override void OnSetComputeInfo()
        {
            // Loads the bytecode under the shared id and then selects it for this transform.
            EffectContext.LoadComputeShader(in shaderID, bytecode);
            ComputeInfo.SetComputeShader(in shaderID);

            base.OnSetComputeInfo();
        }

        /// <summary>
        /// Each mapping override forwards to the ModeTransform built in SetData; NotNull checks
        /// that field first.
        /// </summary>
        protected override void OnMapInputRectsToOutputRect(ReadOnlySpan<RectInt32> inputRects, ReadOnlySpan<RectInt32> inputOpaqueSubRects, out RectInt32 outputRect, out RectInt32 outputOpaqueSubRect)
        {
            transform.NotNull("this.transform").MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
        }

        protected override void OnMapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            transform.NotNull("this.transform").MapOutputRectToInputRects(outputRect, inputRects);
        }

        protected override void OnMapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            transform.NotNull("this.transform").MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
        }

        /// <summary>
        /// Uses ceiling division over the 4 by 32 pixels that each group covers; a 100 by 50 output
        /// gives (103 / 4, 81 / 32, 1) = (25, 2, 1) groups.
        /// </summary>
        protected override Vector3Int32 OnCalculateThreadgroups(RectInt32 outputRect)
        {
            var threadGroupSize = new Vector2Int32(threadSizeX, numThreadsY);
            return new Vector3Int32((outputRect.Width + threadGroupSize.X - 1) / threadGroupSize.X, (outputRect.Height + threadGroupSize.Y - 1) / threadGroupSize.Y, 1);
        }
    }

    private sealed partial class ModeTransform
        : RefTrackedObject,
        IPixelShaderTransformImpl
    {
        /// <summary>
        /// The kernel footprint relative to a pixel, from -radius to +radius on both axes, as
        /// passed from SetData.
        /// </summary>
        private readonly RectInt32 samplingRect;

        public ModeTransform(RectInt32 samplingRect)
        {
            this.samplingRect = samplingRect;
        }

        /// <summary>
        /// The output rectangle is found by treating the whole input rectangle as invalid; the
        /// opaque sub-rectangle is always empty, so no part of the output is reported as opaque.
        /// </summary>
        public void MapInputRectsToOutputRect(ReadOnlySpan<RectInt32> inputRects, ReadOnlySpan<RectInt32> inputOpaqueSubRects, out RectInt32 outputRect, out RectInt32 outputOpaqueSubRect)
        {
            MapInvalidRect(0, inputRects[0], out outputRect);
            outputOpaqueSubRect = RectInt32.Zero;
        }

        /// <summary>
        /// Each input needs the area that a change to the output rectangle would reach, so the same
        /// MapInvalidRect mapping is used for every input index.
        /// </summary>
        public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            for (int i = 0; i < inputRects.Length; ++i)
            {
                MapInvalidRect(i, outputRect, out inputRects[i]);
            }
        }
    }
}
