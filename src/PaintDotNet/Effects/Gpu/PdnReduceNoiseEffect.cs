/*
 * Builds a Direct2D noise-reduction effect from a fixed transform graph: input, a bounds prefix,
 * alpha conversion, a border, a pixel shader, a second alpha conversion and an output bounds
 * adjustment. Props declares the four properties and their ranges. Impl wires the graph once in
 * OnInitialize. Before each render, OnPrepareForRender turns the radius into a disk of sampling
 * offsets, stores them row by row in a 1D texture and pushes that texture and the shader constants
 * into the nodes. A radius of zero routes the input straight through. ShaderTransform reports
 * which rectangles the shader reads and writes, and OutputCropPrefixTransform widens the bounds by
 * the radius only in transparent edge mode.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnReduceNoiseEffect(IDeviceEffectFactory factory)
    : CustomEffect<PdnReduceNoiseEffect.Props>(factory)
{
    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return PdnResources.GetString("ReduceNoiseEffect.Name");
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Filter;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Reduces noise within the image.";
        }

        /// <summary>
        /// The input slot has its own index space, so input 0 and property 0 (Radius) do not
        /// collide.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(InputIndex);
        private const int InputIndex = 0;

        /// <summary>
        /// Radius is limited to 0 to 50 here; Impl.AbsMaxRadius repeats the 50 as a second clamp
        /// when rendering.
        /// </summary>
        public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(RadiusIndex, radiusSpec);
        private const int RadiusIndex = 0;
        private static readonly EffectPropertyValueSpec radiusSpec = new(
            defaultValue: 6f,
            minValue: 0f,
            maxValue: 50f);

        public EffectPropertyAccessor<float> Strength => CreateFloatPropertyAccessor(StrengthIndex, thresholdSpec);
        /// <summary>
        /// Each index is derived from the previous one, giving Radius 0, Strength 1, EdgeMode 2 and
        /// AlphaMode 3; inserting a property shifts every index after it.
        /// </summary>
        private const int StrengthIndex = RadiusIndex + 1;
        private static readonly EffectPropertyValueSpec thresholdSpec = new(
            defaultValue: 0.4f,
            minValue: 0f,
            maxValue: 1f);

        public EffectPropertyAccessor<PdnReduceNoiseEdgeMode> EdgeMode => CreateEnumPropertyAccessor<PdnReduceNoiseEdgeMode>(EdgeModeIndex, edgeModeSpec);
        private const int EdgeModeIndex = StrengthIndex + 1;
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(
            defaultValue: PdnReduceNoiseEdgeMode.Mirror);

        public EffectPropertyAccessor<PdnReduceNoiseAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnReduceNoiseAlphaMode>(AlphaModeIndex, alphaModeSpec);
        private const int AlphaModeIndex = EdgeModeIndex + 1;
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(
            defaultValue: PdnReduceNoiseAlphaMode.Premultiplied);
    }

    internal sealed partial class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Upper clamp for the radius at render time; it also caps the offset texture at 2 * 50 + 1
        /// = 101 rows.
        /// </summary>
        private const int AbsMaxRadius = 50;
        /// <summary>
        /// Multiplied by the clamped strength to form the shader's factor constant, so strength 0.4
        /// gives -0.08 and strength 0 gives 0.
        /// </summary>
        private const double PowerParam = -0.2;

        private OutputCropPrefixTransform outputCropPrefixTransform;
        private EffectTransform<ConvertAlphaEffect> convertInputAlpha;
        private EffectTransform<BorderEffect2> border;
        private EffectTransform<PixelShaderEffect<Shader>> shader;
        private EffectTransform<ConvertAlphaEffect> convertOutputAlpha;
        private IBoundsAdjustmentTransform outputCropTransform;

        public Impl()
        {
        }

        /// <summary>
        /// Releases each graph node and the bounds transform that OnInitialize created.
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
            // Seeds every property when the effect starts; the radius starts at 10 here.
            this.Properties.Radius.SetValue(10f);
            this.Properties.Strength.SetValue(0.4f);
            this.Properties.EdgeMode.SetValue(PdnReduceNoiseEdgeMode.Mirror);
            this.Properties.AlphaMode.SetValue(PdnReduceNoiseAlphaMode.Premultiplied);

            this.outputCropPrefixTransform = new();
            this.TransformGraph.AddNode(this.outputCropPrefixTransform);

            this.convertInputAlpha = this.TransformGraph.AddNode(
                new ConvertAlphaEffect(this.EffectContext));

            this.border = this.TransformGraph.AddNode(
                new BorderEffect2(this.EffectContext));

            this.shader = this.TransformGraph.AddNode(
                new PixelShaderEffect<Shader>(this.EffectContext));

            this.convertOutputAlpha = this.TransformGraph.AddNode(
                new ConvertAlphaEffect(this.EffectContext));

            // Created with a zero rectangle; its real bounds come through the prefix transform
            // linked on the next line.
            this.outputCropTransform = this.EffectContext.CreateBoundsAdjustmentTransform(RectInt32.Zero);
            this.outputCropPrefixTransform.SetBoundsAdjustmentTransform(this.outputCropTransform);
            this.TransformGraph.AddNode(this.outputCropTransform);

            // Chain order: input, bounds prefix, input alpha conversion, border, shader, output
            // alpha conversion, output bounds adjustment.
            this.TransformGraph.ConnectToEffectInput(0, this.outputCropPrefixTransform);
            this.TransformGraph.ConnectNode(this.outputCropPrefixTransform, this.convertInputAlpha);
            this.TransformGraph.ConnectNode(this.convertInputAlpha, this.border);
            this.TransformGraph.ConnectNode(this.border, this.shader);
            this.TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha);
            this.TransformGraph.ConnectNode(this.convertOutputAlpha, this.outputCropTransform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Both values are clamped again here, so out-of-range values that reach this point
            // cannot size the offset texture beyond 50.
            float radius = Math.Clamp(this.Properties.Radius.GetValue(), 0f, AbsMaxRadius);
            float strength = Math.Clamp(this.Properties.Strength.GetValue(), 0f, 1f);
            PdnReduceNoiseEdgeMode edgeMode = this.Properties.EdgeMode.GetValue();
            PdnReduceNoiseAlphaMode alphaMode = this.Properties.AlphaMode.GetValue();

            // Zero radius bypasses every node; the else branch calls SetOutputNode, which restores
            // the full chain when the radius later becomes positive.
            if (radius <= 0f)
            {
                this.TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                // Fractional radii round up, so 0.3 samples a radius of 1 and 6.5 a radius of 7.
                int intRadius = Math.Clamp((int)Math.Ceiling(radius), 0, AbsMaxRadius);
                RectInt32 samplingRect = RectInt32.FromEdges(
                    -intRadius,
                    -intRadius,
                    intRadius,
                    intRadius);

                // The prefix needs the current radius and edge mode before Direct2D asks it to map
                // rectangles.
                this.outputCropPrefixTransform.Radius = intRadius;
                // The cast goes by underlying value, so PdnReduceNoiseEdgeMode and BorderEdgeMode2
                // must keep matching numbers.
                this.outputCropPrefixTransform.EdgeMode = (BorderEdgeMode2)edgeMode;

                int areaCount;
                // With integer division this equals r * r + r. For r = 2 it is (25 + 2) / 4 = 6.
                int circleTest = (((intRadius * 2) + 1).Square() + 2) / 4;

                using (var copyOffsetsRle = PooledNativeList<Vector4Float>.Get())
                {
                    areaCount = 0;
                    for (int dy = -intRadius; dy <= intRadius; ++dy)
                    {
                        int rleMinDx = int.MaxValue;
                        int rleCount = 0;
                        for (int dx = -intRadius; dx <= intRadius; ++dx)
                        {
                            // Keeps offsets inside the disk. For r = 2 the rows dy = -2..2 hold 3,
                            // 5, 5, 5 and 3 pixels, so areaCount is 21.
                            if (dx.Square() + dy.Square() <= circleTest)
                            {
                                rleMinDx = Math.Min(rleMinDx, dx);
                                ++rleCount;
                                ++areaCount;
                            }
                        }

                        // One entry per row holds the first dx, the dy and the run length, stored
                        // as raw int bits in float lanes. Because dx = 0 always passes (r * r <= r
                        // * r + r), every row has a count of at least 1, and rleMinDx never stays
                        // at int.MaxValue.
                        copyOffsetsRle.Add(new(
                            Unsafe.BitCast<int, float>(rleMinDx),
                            Unsafe.BitCast<int, float>(dy),
                            Unsafe.BitCast<int, float>(rleCount),
                            0f));
                    }

                    // Point filtering with clamping returns each entry unchanged; blending
                    // neighboring entries would corrupt the bit-cast integers.
                    using (var copyOffsetsRlePtrHandle = copyOffsetsRle.AcquireExtent())
                    using (PixelShaderResourceTexture1D shaderTexture = new(
                        copyOffsetsRlePtrHandle.Extent,
                        filter: TextureFilter.MinMagMipPoint,
                        extendMode: ExtendMode.Clamp))
                    {
                        // Resource index 1 matches the D2DResourceTextureIndex(1) on the shader's
                        // samplingOffsetsRle field.
                        this.shader.Effect.Properties.ResourceTexture(1).SetValue(shaderTexture);
                        // The constants follow the shader's field order: area, factor and the
                        // sampling rectangle bit-cast to Int4.
                        this.shader.Effect.Properties.Constants.SetValue(new Shader(
                            areaCount,
                            (float)(PowerParam * strength),
                            Unsafe.BitCast<RectInt32, Int4>(samplingRect)));
                    }
                }

                // Both alpha conversion nodes get the same mode, taken from the alpha mode
                // property.
                this.convertInputAlpha.Effect.Properties.Mode.SetValue(
                    alphaMode == PdnReduceNoiseAlphaMode.Straight
                    ? ConvertAlphaMode.Straight
                    : ConvertAlphaMode.Premultiplied);

                this.border.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);

                this.convertOutputAlpha.Effect.Properties.Mode.SetValue(
                    alphaMode == PdnReduceNoiseAlphaMode.Straight
                    ? ConvertAlphaMode.Straight
                    : ConvertAlphaMode.Premultiplied);

                this.TransformGraph.SetOutputNode(this.outputCropTransform);
            }

            base.OnPrepareForRender(changeType);
        }

        private sealed class OutputCropPrefixTransform
            : BoundsAdjustmentPrefixTransform
        {
            public OutputCropPrefixTransform()
            {
            }

            public int Radius { get; set; }

            public BorderEdgeMode2 EdgeMode { get; set; }

            /// <summary>
            /// OnInitialize links this transform to the bounds node at the end of the graph; this
            /// method computes the rectangle for that link from the input rectangle.
            /// </summary>
            protected override void MapInputRectToBoundsAdjustmentOutputRect(RectInt32 inputRect, out RectInt32 outputRect)
            {
                if (this.EdgeMode == BorderEdgeMode2.Transparent)
                {
                    // In transparent mode the output grows by the radius on each side. For
                    // example, 0,0,100x100 with radius 10 becomes -10,-10,120x120. The 64-bit math
                    // avoids overflow before the result is clipped to the logically infinite
                    // rectangle.
                    RectInt64 outputRect64 = RectInt64.Intersect(
                        RectInt64.Inflate((RectInt64)inputRect, Radius, Radius),
                        (RectInt64)RectInt32.LogicallyInfinite);

                    outputRect = (RectInt32)outputRect64;
                }
                else
                {
                    // The other edge modes keep the input's bounds.
                    outputRect = inputRect;
                }
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct Shader : IPixelShader<Shader>
        {
            /// <summary>
            /// Direct2D gets its rectangle mapping from a ShaderTransform built from the constant
            /// buffer's sampling rectangle, converted back from Int4.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
            {
                return new ShaderTransform(Unsafe.BitCast<Int4, RectInt32>(shader.samplingRectXYWH));
            }

            private float GetIntensity(Float3 c)
            {
                // These are the BT.601 luma weights for R, G and B.
                return Hlsl.Dot(c, new Float3(0.299f, 0.587f, 0.114f));
            }

            /// <summary>
            /// The disk's pixel count from OnPrepareForRender, passed as an int and stored as a
            /// float.
            /// </summary>
            private readonly float area;

            private readonly float factor;

            /// <summary>
            /// Holds the RectInt32 from FromEdges(-r, -r, r, r) as raw bits.
            /// </summary>
            private readonly Int4 samplingRectXYWH;

            /// <summary>
            /// Left out of the generated constructor because it is bound as a resource texture, not
            /// as a constant.
            /// </summary>
            [AutoConstructorIgnore]
            [D2DResourceTextureIndex(1)]
            private readonly D2D1ResourceTexture1D<Float4> samplingOffsetsRle;

            /// <summary>
            /// Native stdcall entry point that Direct2D can call to create an instance of this
            /// shader effect.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<Shader>(effectImpl);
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

            /// <summary>
            /// Unions each input's mapped rectangle, starting from empty; with no inputs the result
            /// stays empty.
            /// </summary>
            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                outputRect = RectInt32.Empty;
                for (int i = 0; i < inputRects.Length; ++i)
                {
                    MapInvalidRect(i, inputRects[i], out RectInt32 tmp);
                    outputRect = RectInt32.Union(outputRect, tmp);
                }

                // No part of the output is reported as opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                MapInvalidRect(0, outputRect, out RectInt32 tmp);
                // Every input span entry gets the rectangle mapped for input 0; with this shader's
                // single input that is one entry.
                inputRects.Fill(tmp);
            }
        }
    }
}
