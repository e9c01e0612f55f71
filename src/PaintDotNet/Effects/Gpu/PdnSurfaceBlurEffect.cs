/*
 * Builds a GPU edge-preserving blur that replaces each pixel with an average of the pixels in a
 * disc around it. Each neighbour is weighted per channel by how close its value is to the centre
 * pixel. Props declares four indexed properties: radius, threshold, edge mode and alpha mode. Impl
 * wires a fixed chain in OnInitialize: bounds prefix, alpha conversion to straight, border
 * padding, the pixel shader, conversion back, and a bounds crop. OnPrepareForRender runs on each
 * render after that: it clamps the properties, builds a run-length table of the disc's offsets,
 * and uploads it with the shader constants. A radius of zero or less bypasses the chain with a
 * passthrough graph.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// A bilateral filter that blurs the image while preserving sharp details and edges.
    /// </summary>
    public sealed partial class PdnSurfaceBlurEffect
        : CustomEffect<PdnSurfaceBlurEffect.Props>
    {
        public PdnSurfaceBlurEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            /// <summary>
            /// Default 6 with range 0 to 50, the same range OnPrepareForRender clamps to.
            /// </summary>
            private static readonly EffectPropertyValueSpec radiusSpec = 
                new (6f, 0f, 50f);

            /// <summary>
            /// Default 0.15 with range 0.01 to 1; the lower bound keeps the division that forms
            /// weightSlope away from zero.
            /// </summary>
            private static readonly EffectPropertyValueSpec thresholdSpec =
                new (0.15f, 0.01f, 1f);

            private static readonly EffectPropertyValueSpec edgeModeSpec =
                new (PdnSurfaceBlurEdgeMode.Mirror, null, null);

            private static readonly EffectPropertyValueSpec alphaModeSpec =
                new (PdnSurfaceBlurAlphaMode.Premultiplied, null, null);

            protected internal override string GetDisplayName()
            {
                return PdnResources.GetString("SurfaceBlurEffect.Name");
            }

            protected internal override string? GetCategory()
            {
                return EffectCategories.Filter;
            }

            protected internal override string? GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string? GetDescription()
            {
                return "A bilateral filter that blurs the image while preserving sharp details and edges.";
            }

            /// <summary>
            /// The numeric indices passed here (input 0, properties 0 to 3) identify each value, so
            /// they must stay distinct and stable.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(0, in radiusSpec);

            public EffectPropertyAccessor<float> Threshold => CreateFloatPropertyAccessor(1, in thresholdSpec);

            public EffectPropertyAccessor<PdnSurfaceBlurEdgeMode> EdgeMode => CreateEnumPropertyAccessor<PdnSurfaceBlurEdgeMode>(2, in edgeModeSpec);

            public EffectPropertyAccessor<PdnSurfaceBlurAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnSurfaceBlurAlphaMode>(3, in alphaModeSpec);
        }

        internal sealed partial class Impl
            : CustomEffectImpl<Props>
        {
            private OutputCropPrefixTransform? outputCropPrefixTransform;
            private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
            private EffectTransform<BorderEffect2>? border;
            private EffectTransform<PixelShaderEffect<Shader>>? shader;
            private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;
            private IBoundsAdjustmentTransform? outputCropTransform;

            /// <summary>
            /// Releases every graph node and transform held in the fields; each field is freed
            /// through DisposableUtil.Free with the same disposing flag.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.outputCropPrefixTransform, disposing);
                DisposableUtil.Free(ref this.convertInputAlpha, disposing);
                DisposableUtil.Free(ref this.border, disposing);
                DisposableUtil.Free(ref this.shader, disposing);
                DisposableUtil.Free(ref this.convertOutputAlpha, disposing);
                DisposableUtil.Free(ref this.outputCropTransform, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Seeds the same defaults as the value specs so that a fresh effect renders with
                // them.
                Properties.Radius.SetValue(6.0f);
                Properties.Threshold.SetValue(0.15f);
                Properties.EdgeMode.SetValue(PdnSurfaceBlurEdgeMode.Mirror);
                Properties.AlphaMode.SetValue(PdnSurfaceBlurAlphaMode.Premultiplied);

                // Maps the incoming rectangle and hands the result to outputCropTransform, which
                // ends the chain.
                this.outputCropPrefixTransform = new();
                TransformGraph.AddNode(this.outputCropPrefixTransform);

                // we'll operate in straight, then convert back to premul

                this.convertInputAlpha = TransformGraph.AddNode(
                    new ConvertAlphaEffect(this.EffectContext),
                    takeOwnership: true);

                // pad edges, so samples at edges and beyond follow the chosen edge mode
                this.border = TransformGraph.AddNode(
                    new BorderEffect2(this.EffectContext),
                    takeOwnership: true);

                this.shader = TransformGraph.AddNode(
                    new PixelShaderEffect<Shader>(this.EffectContext),
                    takeOwnership: true);

                this.convertOutputAlpha =
                    TransformGraph.AddNode(
                        new ConvertAlphaEffect(this.EffectContext),
                        takeOwnership: true);

                // Created with a zero rectangle; the prefix transform linked just below supplies
                // the real bounds.
                this.outputCropTransform =
                    this.EffectContext.CreateBoundsAdjustmentTransform(RectInt32.Zero);

                this.outputCropPrefixTransform.SetBoundsAdjustmentTransform(this.outputCropTransform);
               
                TransformGraph.AddNode(this.outputCropTransform);

                // The chain order matters: alpha is converted before padding and blending, so the
                // shader's colour differences are measured on straight values.
                TransformGraph.ConnectToEffectInput(0, this.outputCropPrefixTransform);
                TransformGraph.ConnectNode(this.outputCropPrefixTransform, this.convertInputAlpha);
                TransformGraph.ConnectNode(this.convertInputAlpha, this.border);
                TransformGraph.ConnectNode(this.border, this.shader);
                TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha);
                TransformGraph.ConnectNode(this.convertOutputAlpha, this.outputCropTransform);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                var x = this.Properties.Radius;
                var v = x.GetValue();
                v = float.Clamp(v, 0, 50);
                float radius = v;

                float threshold = float.Clamp(Properties.Threshold.GetValue(), 0.01f, 1.0f);
                // With the default threshold of 0.15 the slope is 6.4, so a channel's weight falls
                // linearly from 1 and reaches 0 at a difference of 0.15625. With threshold 1 the
                // slope is 0.96, and even a full difference of 1 keeps a weight of 0.04.
                float weightSlope = (float)(0.96 / threshold);
                PdnSurfaceBlurEdgeMode edgeMode = Properties.EdgeMode.GetValue();
                PdnSurfaceBlurAlphaMode alphaMode = Properties.AlphaMode.GetValue();

                if (radius <= 0)
                {
                    // A zero radius would only sample the centre pixel, so the input is passed
                    // straight through instead.
                    TransformGraph.SetPassthroughGraph(0);
                }
                else
                {
                    // A fractional radius rounds up, so 0.3 becomes a one-pixel radius.
                    int radiusInt = int.Clamp((int)Math.Ceiling(radius), 0, 50);
                    RectInt32 radiusBounds = RectInt32.FromEdges(-radiusInt, -radiusInt, radiusInt, radiusInt);

                    // The prefix transform needs the radius and edge mode to grow the output
                    // bounds in Soft mode.
                    this.outputCropPrefixTransform!.Radius = radiusInt;
                    this.outputCropPrefixTransform.EdgeMode = (BorderEdgeMode2)edgeMode;

                    // Each entry describes one row of the disc: the leftmost dx, the row's dy and
                    // the run length. The integers are stored bit-for-bit in float slots, and the
                    // shader reads them back with AsInt.
                    PooledNativeList<Vector4Float> samplingDxLenColor = PooledNativeList<Vector4Float>.Get();

                    using (samplingDxLenColor)
                    {
                        // Expands to (4r² + 4r + 3) / 4, which integer division reduces to r² + r.
                        // For r = 2 that is 6, giving rows of 3, 5, 5, 5 and 3 samples. Since r² ≤
                        // r² + r, the point dx = 0 on every row qualifies, so no row is empty and
                        // minDx never stays at int.MaxValue.
                        int radiusThreshold = (((radiusInt * 2) + 1) * ((radiusInt * 2) + 1) + 2) / 4;

                        for (int dy = -radiusInt; dy <= radiusInt; ++dy)
                        {
                            int minDx = int.MaxValue;
                            int len = 0;

                            for (int dx = -radiusInt; dx <= radiusInt; ++dx)
                            {
                                int dist2 = (dx * dx) + (dy * dy);

                                // The test depends only on dx², so the included dx values in a row
                                // form one run symmetric about zero. That lets a start and a
                                // length describe the row.
                                if (dist2 <= radiusThreshold)
                                {
                                    minDx = Math.Min(minDx, dx);
                                    ++len;
                                }
                            }

                            samplingDxLenColor.Add(new Vector4Float(
                                Unsafe.BitCast<int, float>(minDx),
                                Unsafe.BitCast<int, float>(dy),
                                Unsafe.BitCast<int, float>(len),
                                0));
                        }

                        // The texture's width is one entry per row, which is 2r + 1; the shader
                        // loops over exactly that width.
                        using var samplingDxLenColorExtent = samplingDxLenColor.AcquireExtent();

                        using var samplingDxLenColorTexture = new PixelShaderResourceTexture1D(
                            samplingDxLenColorExtent.Extent);

                        this.shader!.Effect!.Properties.ResourceTexture(1).SetValue(samplingDxLenColorTexture);

                        // The radius rectangle is bit-cast into an Int4 to fit the constant
                        // buffer. CreateTransform casts it back into a rectangle.
                        this.shader!.Effect!.Properties.Constants.SetValue(
                            new Shader(
                                weightSlope,
                                Unsafe.BitCast<RectInt32, Int4>(radiusBounds)));
                    }

                    // In Straight mode both conversions are StraightToStraight, so the values
                    // reach the shader unchanged. In Premultiplied mode they are unpremultiplied
                    // before the blur and premultiplied again after it.
                    this.convertInputAlpha!.Effect!.Properties.Mode.SetValue(
                        (alphaMode == PdnSurfaceBlurAlphaMode.Straight) ? ConvertAlphaMode.StraightToStraight : ConvertAlphaMode.PremultipliedToStraight);

                    this.border!.Effect!.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);

                    this.convertOutputAlpha!.Effect!.Properties.Mode.SetValue(
                        (alphaMode == PdnSurfaceBlurAlphaMode.Straight) ? ConvertAlphaMode.StraightToStraight : ConvertAlphaMode.StraightToPremultiplied);

                    // The crop node is named as output on every non-zero render, because a zero
                    // radius replaces the graph with a passthrough.
                    TransformGraph.SetOutputNode(this.outputCropTransform!);
                }

                base.OnPrepareForRender(changeType);
            }

            private sealed class OutputCropPrefixTransform
                : BoundsAdjustmentPrefixTransform
            {
                public int Radius { get; set; }

                public BorderEdgeMode2 EdgeMode { get; set; }

                /// <summary>
                /// In Soft mode the rectangle is inflated by the radius, since padded pixels beyond
                /// the input can receive colour. The arithmetic is done in 64 bits and intersected
                /// with the logically infinite rectangle so that inflating near the limits cannot
                /// overflow Int32. Other modes keep the input rectangle.
                /// </summary>
                protected override void MapInputRectToBoundsAdjustmentOutputRect(
                    RectInt32 inputRect,
                    out RectInt32 outputRect)
                {
                    if (this.EdgeMode == BorderEdgeMode2.Soft)
                    {
                        var outputRect2 = RectInt64.Intersect(
                            RectInt64.Inflate((RectInt64)inputRect, this.Radius, this.Radius),
                            (RectInt64)RectInt32.LogicallyInfinite);

                        outputRect = (RectInt32)outputRect2;
                    }
                    else
                    {
                        outputRect = inputRect;
                    }
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DGeneratedPixelShaderDescriptor]
            [AutoConstructor]
            internal readonly partial struct Shader
                : IPixelShader<Shader>
            {
                private readonly float weightSlope;

                /// <summary>
                /// Holds the radius rectangle bit-cast to an Int4.
                /// </summary>
                private readonly Int4 samplingRectXYWH;

                [AutoConstructorIgnore]
                [D2DResourceTextureIndex(1)]
                private readonly D2D1ResourceTexture1D<Float4> samplingOffsetsRle;

                static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
                {
                    return new ShaderTransform(Unsafe.BitCast<Int4, RectInt32>(shader.samplingRectXYWH));
                }

                /// <summary>
                /// Works on each channel separately: a difference of zero gives weight 1, and the
                /// weight is floored at 0 once diff × weightSlope reaches 1.
                /// </summary>
                private Float4 GetWeight(Float4 diff)
                {
                    return Hlsl.Max(0f, 1f - (diff * weightSlope));
                }

                /// <summary>
                /// Uses point filtering (MinMagMipPoint), so each integer offset reads a single
                /// padded pixel without interpolation.
                /// </summary>
                public Float4 Execute()
                {
                    Float4 input = D2D.GetInput(0);
                    Float4 samples = default(Float4);
                    Float4 weights = default(Float4);

                    int soriLength = this.samplingOffsetsRle.Width;

                    // Each table entry expands to the offsets minDx up to minDx + len − 1 on row
                    // dy.
                    for (int sori = 0; sori < soriLength; ++sori)
                    {
                        Int3 dxdyLen = Hlsl.AsInt(samplingOffsetsRle[sori].XYZ);
                        float dy = dxdyLen.Y;
                        int dxEnd = dxdyLen.X + dxdyLen.Z;

                        for (int dx = dxdyLen.X; dx < dxEnd; ++dx)
                        {
                            Float2 offset = new(dx, dy);
                            Float4 sample = D2D.SampleInputAtOffset(0, offset);
                            // Differences are per channel, so one channel's edge does not suppress
                            // averaging in the others.
                            var diff = Hlsl.Abs(sample - input);
                            var weight = GetWeight(diff);
        
                            samples += weight * sample;
                            weights += weight;
                        }
                    }
                    
                    // The result is the per-channel weighted mean of the sampled pixels. The
                    // centre offset is always in the table, so each channel's weight sum includes
                    // that centre term.
                    return (weights <= 0) ? input : samples / weights;
                }
            }

            private sealed partial class ShaderTransform
                : RefTrackedObject,
                  IPixelShaderTransformImpl
            {
                private readonly RectInt32 samplingRect;

                public ShaderTransform(RectInt32 samplingRect)
                {
                    this.samplingRect = samplingRect;
                }

                public void MapInputRectsToOutputRect(
                    ReadOnlySpan<RectInt32> inputRects,
                    ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                    out RectInt32 outputRect,
                    out RectInt32 outputOpaqueSubRect)
                {
                    // Starts empty and unions the rectangle mapped from each input.
                    outputRect = RectInt32.Empty;

                    for (int i = 0; i < inputRects.Length; ++i)
                    {
                        MapInvalidRect(i, inputRects[i], out RectInt32 totalRect);
                        outputRect = RectInt32.Union(outputRect, totalRect);
                    }

                    // A zero rectangle declares no part of the output opaque.
                    outputOpaqueSubRect = RectInt32.Zero;
                }

                /// <summary>
                /// Every input receives the same required rectangle, derived from the output
                /// rectangle through MapInvalidRect.
                /// </summary>
                public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
                {
                    MapInvalidRect(0, outputRect, out RectInt32 totalRect);
                    inputRects.Fill(totalRect);
                }
            }
        }
    }
}
