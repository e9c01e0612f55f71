/*
 * Blurs an image with a box kernel whose radius may be fractional, as a Direct2D custom effect
 * built from a fixed chain of transforms. The input is premultiplied if needed, given a
 * transparent or mirrored border, blurred along rows and then along columns, and finally converted
 * back to its original alpha form. The nodes are created and wired once in OnInitialize.
 * OnPrepareForRender then reads the three properties before each render and either bypasses the
 * chain or pushes the settings into it. ShaderTransform tells Direct2D how far each pass reads
 * beyond the pixel it writes.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using System.Numerics;

namespace PaintDotNet.Direct2D1.Effects;

public sealed partial class SquareBlurEffect
    : CustomEffect<SquareBlurEffect.Props>
{
    public SquareBlurEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Builds the effect, binds the input and sets all three properties, so it is ready to draw
    /// without further setup.
    /// </summary>
    public SquareBlurEffect(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        float radius = 9f,
        BorderMode borderMode = BorderMode.Soft,
        SquareBlurAlphaMode alphaMode = SquareBlurAlphaMode.Premultiplied)
        : this(factory)
    {
        Properties.Input.Set(input);
        Properties.Radius.SetValue(radius);
        Properties.BorderMode.SetValue(borderMode);
        Properties.AlphaMode.SetValue(alphaMode);
    }

    /// <summary>
    /// Declares the effect's input and its three properties with their defaults and limits, and
    /// creates the Impl that renders it.
    /// </summary>
    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Square Blur";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Filter;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string? GetDescription()
        {
            return "Blurs the image using a square-shaped kernel."; 
        }

        /// <summary>
        /// The radius defaults to 9 and may range from 0 to 300; OnPrepareForRender clamps to the
        /// same range again.
        /// </summary>
        private static readonly EffectPropertyValueSpec radiusSpec =
            new(FloatUtil.GetBoxed(9f), FloatUtil.GetBoxed(0f), FloatUtil.GetBoxed(300f));

        public EffectInputAccessor Input => CreateInputAccessor(0);
        /// <summary>
        /// Input slot 0 and property indices 0, 1 and 2 identify what each accessor reads and
        /// writes, so no two accessors may share an index.
        /// </summary>
        public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(0, radiusSpec);


        private static readonly EffectPropertyValueSpec borderModeSpec = new(PaintDotNet.Direct2D1.BorderMode.Soft, null, null);
        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(1, borderModeSpec);


        private static readonly EffectPropertyValueSpec alphaModeSpec = new(SquareBlurAlphaMode.Premultiplied, null, null);
        public EffectPropertyAccessor<SquareBlurAlphaMode> AlphaMode => CreateEnumPropertyAccessor<SquareBlurAlphaMode>(2, alphaModeSpec);
    }

    internal sealed partial class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Graph nodes are created in OnInitialize and reused on every render; only their settings
        /// change afterwards.
        /// </summary>
        private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
        private EffectTransform<BorderEffect2>? border;
        private PixelShaderTransform<HorizontalShader>? horizontalShaderTransform;
        private PixelShaderTransform<VerticalShader>? verticalShaderTransform;
        private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

        /// <summary>
        /// Each node is freed before the base class is disposed, with the same disposing flag
        /// passed through.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref convertInputAlpha, disposing);
            DisposableUtil.Free(ref border, disposing);
            DisposableUtil.Free(ref horizontalShaderTransform, disposing);
            DisposableUtil.Free(ref verticalShaderTransform, disposing);
            DisposableUtil.Free(ref convertOutputAlpha, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default property values, then builds the graph in a fixed order: nodes are
        /// added first, because a node can only be connected after it has been added.
        /// </summary>
        protected override void OnInitialize()
        {
            Properties.Radius.SetValue(9f);
            Properties.BorderMode.SetValue(BorderMode.Soft);
            Properties.AlphaMode.SetValue(SquareBlurAlphaMode.Premultiplied);

            convertInputAlpha = new EffectTransform<ConvertAlphaEffect>(new(
                                EffectContext),
                                enableDefaultBufferPrecisionFixup: true);

            border = new EffectTransform<BorderEffect2>(new(
                     EffectContext),
                     enableDefaultBufferPrecisionFixup: true);

            horizontalShaderTransform = new(EffectContext);

            verticalShaderTransform = new(EffectContext);

            convertOutputAlpha = new EffectTransform<ConvertAlphaEffect>(new(
                                 EffectContext),
                                 enableDefaultBufferPrecisionFixup: true);

            TransformGraph.AddNode(convertInputAlpha);
            TransformGraph.AddNode(border);
            TransformGraph.AddNode(horizontalShaderTransform);
            TransformGraph.AddNode(verticalShaderTransform);
            TransformGraph.AddNode(convertOutputAlpha);

            // Effect input 0 feeds the alpha conversion, and each node then feeds the next, in the
            // order of processing.
            TransformGraph.ConnectToEffectInput(0, convertInputAlpha, 0);
            TransformGraph.ConnectNode(convertInputAlpha, border);
            TransformGraph.ConnectNode(border, horizontalShaderTransform);
            TransformGraph.ConnectNode(horizontalShaderTransform, verticalShaderTransform);
            TransformGraph.ConnectNode(verticalShaderTransform, convertOutputAlpha);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Clamping keeps the radius in range even if a value outside 0 to 300 reaches the
            // property.
            float radius = Math.Clamp(Properties.Radius.GetValue(), 0f, 300f);
            BorderMode borderMode = Properties.BorderMode.GetValue();
            SquareBlurAlphaMode alphaMode = Properties.AlphaMode.GetValue();

            // With a zero radius the input is routed straight to the output, and none of the nodes
            // run.
            if (radius == 0)
            {
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                // The blur always works on premultiplied colors: premultiplied input is passed
                // through unchanged, and any other mode is premultiplied first.
                convertInputAlpha.Effect.Properties.Mode.SetValue(alphaMode == SquareBlurAlphaMode.Premultiplied ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Premultiply);

                // Soft borders treat pixels outside the image as transparent, so the edges fade
                // out. Hard borders mirror the image, so the edges keep their color. Any other
                // value throws.
                border.Effect.Properties.EdgeMode.SetValue(borderMode switch
                {
                    BorderMode.Soft => BorderEdgeMode2.Transparent,
                    BorderMode.Hard => BorderEdgeMode2.Mirror,
                    _ => throw ExceptionUtil.InvalidEnumArgumentException(borderMode, nameof(borderMode))
                });

                // The pass reads ceil(radius) taps on each side and scales the sum by 1/(1+2r).
                // For r = 2.5 that gives 7 taps and a factor of 1/6.
                horizontalShaderTransform.SetConstants(new HorizontalShader(
                    (int)Math.Ceiling(radius),
                    (int)Math.Floor(radius),
                    radius,
                    (float)(1.0 / (1 + 2 * radius))));

                verticalShaderTransform.SetConstants(new VerticalShader(
                    (int)Math.Ceiling(radius),
                    (int)Math.Floor(radius),
                    radius,
                    (float)(1.0 / (1 + 2 * radius))));

                // Undoes the earlier premultiply, so a straight-alpha input also comes back as
                // straight alpha.
                convertOutputAlpha.Effect.Properties.Mode.SetValue(alphaMode == SquareBlurAlphaMode.Premultiplied ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Unpremultiply);

                // Choosing the last conversion node as output makes the full chain render whenever
                // the radius is nonzero.
                TransformGraph.SetOutputNode(convertOutputAlpha);
            }

            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct HorizontalShader
            : IPixelShader<HorizontalShader>
        {
            /// <summary>
            /// Public so that CreateTransform can size the region the pass reads.
            /// </summary>
            public readonly int radiusCeil;
            private readonly int radiusFloor;
            private readonly float radius;
            /// <summary>
            /// Equals 1/(1+2·radius), which matches the total of the tap weights, so the weights
            /// average rather than brighten or darken.
            /// </summary>
            private readonly float invTotalWeight;

            static IPixelShaderTransformImpl IPixelShader<HorizontalShader>.CreateTransform(in HorizontalShader shader)
            {
                // It's safer to add extra blur pixels here than too few
                return new ShaderTransform(shader.radiusCeil, 0);
            }

            /// <summary>
            /// Sums 2·radiusCeil+1 horizontally adjacent input pixels, each with a weight, and
            /// normalizes the sum. Point sampling at whole-pixel offsets reads exact pixel values.
            /// </summary>
            public float4 Execute()
            {
                float2 scenePos = D2D.GetScenePosition().XY;

                float4 samples = default;

                for (int x = -radiusCeil; x <= +radiusCeil; ++x)
                {
                    float absX = Hlsl.Abs(x);
                    // Taps within the radius get weight 1; the outermost tap gets the fractional
                    // part. For radius 2.5: |x| ≤ 2 gives 1, and |x| = 3 gives 1 − (3 − 2.5) =
                    // 0.5, for a total of 5 + 2·0.5 = 6.
                    float xw = 1.0f - (absX - Hlsl.Min(absX, this.radius));

                    float2 offset = new(x, 0);
                    float2 samplePos = scenePos + offset;

                    // Get the color value of the input at the offset scene position
                    float4 color = D2D.SampleInputAtPosition(0, samplePos);

                    // Apply the weight for the current iteration
                    float4 sample = color * xw;

                    // Update the current color sums
                    samples += sample;
                }

                // Normalizing makes a flat color region come out unchanged.
                return samples * invTotalWeight;
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct VerticalShader
            : IPixelShader<VerticalShader>
        {
            public readonly int radiusCeil;
            private readonly int radiusFloor;
            private readonly float radius;
            private readonly float invTotalWeight;

            static IPixelShaderTransformImpl IPixelShader<VerticalShader>.CreateTransform(in VerticalShader shader)
            {
                // It's safer to add extra blur pixels here than too few
                return new ShaderTransform(0, shader.radiusCeil);
            }

            /// <summary>
            /// Same weighting as the horizontal pass, but applied down columns to the output of
            /// that pass. Together the two passes form the square kernel.
            /// </summary>
            public float4 Execute()
            {
                float2 scenePos = D2D.GetScenePosition().XY;

                float4 samples = default;

                for (int y = -radiusCeil; y <= +radiusCeil; ++y)
                {
                    float absY = Hlsl.Abs(y);
                    // Same fractional-edge weight as the horizontal pass. For an integer radius,
                    // every tap weighs 1.
                    float yw = 1.0f - (absY - Hlsl.Min(absY, this.radius));

                    float2 offset = new(0, y);
                    float2 samplePos = scenePos + offset;

                    // Get the color value of the input at the offset scene position
                    float4 color = D2D.SampleInputAtPosition(0, samplePos);

                    // Apply the weight for the current iteration
                    float4 sample = color * yw;

                    // Update the current color sums
                    samples += sample;
                }

                return samples * invTotalWeight;
            }
        }

        /// <summary>
        /// Describes a pass that reads radiusX pixels to the left and right and radiusY pixels
        /// above and below each output pixel.
        /// </summary>
        private sealed class ShaderTransform
            : RefTrackedObject,
            IPixelShaderTransformImpl
        {
            private readonly int radiusX;
            private readonly int radiusY;

            public ShaderTransform(int radiusX, int radiusY)
            {
                this.radiusX = radiusX;
                this.radiusY = radiusY;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // Only input 0 exists. The blurred output spreads past the input bounds by the
                // radius on each side.
                MapInvalidRect(0, inputRects[0], out outputRect);
                // No opaque sub-region is reported, so Direct2D makes no opacity assumption about
                // the blurred output.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                // A changed input pixel affects every output pixel within the radius, so the dirty
                // region grows by the same amount.
                invalidOutputRect = Inflate(invalidInputRect);
            }

            public void MapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                // Producing an output rectangle needs the input inflated by the radius, because
                // edge pixels read that far outward.
                inputRects[0] = Inflate(outputRect);
            }

            private RectInt32 Inflate(RectInt32 rect)
            {
                // Uses 64-bit edges so that adding the radius to extreme coordinates cannot
                // overflow. For example, (10,20)-(50,60) with radiusX 3 becomes (7,20)-(53,60).
                long l = (long)rect.Left - radiusX;
                long t = (long)rect.Top - radiusY;
                long r = (long)rect.Right + radiusX;
                long b = (long)rect.Bottom + radiusY;

                RectInt64 result = RectInt64.FromEdges(l, t, r, b);
                // Limits the result to the logically infinite rectangle so that the cast back to
                // 32-bit coordinates stays in range.
                result = RectInt64.Intersect(result, RectInt32.LogicallyInfinite);
                return (RectInt32)result;
            }
        }
    }
}
