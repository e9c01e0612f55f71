/*
 * Builds a Direct2D custom effect that replaces each pixel with the per-channel minimum, the
 * maximum, or a packed min/max pair over a rectangular window of offsets around it. Before each
 * render, Impl reads the Operation and Box properties and wires a two-node graph: a horizontal
 * shader over Box.Left..Box.Right feeds a vertical shader over Box.Top..Box.Bottom. The split
 * works because a rectangle's min (or max) equals the min of its row minimums, so a 200 by 200
 * window costs 400 samples per pixel instead of 40,000. Each shader hands its sampling extent to a
 * BoxFilterTransform.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using static PaintDotNet.Direct2D1.Effects.HlslHelpers;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class BoxFilterEffect
        : CustomEffect<BoxFilterEffect.Props>
    {
        public BoxFilterEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Exposes one image input and two properties, with Operation at property index 0 and Box
        /// at index 1, so each accessor must keep its own index.
        /// </summary>
        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl() => new Impl();

            public EffectInputAccessor Input => this.CreateInputAccessor(0);

            public EffectPropertyAccessor<BoxFilterOperation> Operation => this.CreateEnumPropertyAccessor<BoxFilterOperation>(0);

            /// <summary>
            /// Box holds offsets relative to the pixel being shaded; the shader loops treat Left
            /// and Top as inclusive and Right and Bottom as exclusive.
            /// </summary>
            public EffectPropertyAccessor<RectInt32> Box => this.CreateValueAsBlobPropertyAccessor<RectInt32>(1);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            public Impl()
            {
            }

            /// <summary>
            /// Sets the defaults before base initialization runs: min filtering over offsets -100
            /// through 99 on both axes.
            /// </summary>
            protected override void OnInitialize()
            {
                this.Properties.Operation.SetValue(BoxFilterOperation.Min);
                this.Properties.Box.SetValue(RectInt32.FromEdges(-100, -100, +100, +100));
                base.OnInitialize();
            }

            /// <summary>
            /// Rebuilds the whole graph from the current property values on every prepare, so a
            /// change of operation swaps in different shader types.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                var op = this.Properties.Operation.GetValue();
                var box = this.Properties.Box.GetValue();

                // Drops the nodes from an earlier prepare before new ones are added.
                this.TransformGraph.Clear();

                // Every case that does not throw assigns both of these; they hold references that
                // outlive the using blocks below.
                ITransformNode hnode, vnode;

                switch (op)
                {
                    case BoxFilterOperation.Min:
                        // The using blocks release the local transform objects when the block
                        // ends, while CreateRef hands out separate references that stay in hnode
                        // and vnode for the wiring after the switch.
                        using (PixelShaderTransform<MinBoxFilterHorizontalShader> hxform = new(this.EffectContext))
                        using (PixelShaderTransform<MinBoxFilterVerticalShader> vxform = new(this.EffectContext))
                        {
                            this.TransformGraph.AddNode(hxform);
                            this.TransformGraph.AddNode(vxform);
                            // The horizontal node's output feeds input 0 of the vertical node, so
                            // the horizontal pass always runs first.
                            this.TransformGraph.ConnectNode(hxform, vxform, 0);

                            // Left and Right bound the horizontal loop and Top and Bottom the
                            // vertical one; with the default box each pass reads 200 pixels,
                            // offsets -100 to 99.
                            hxform.SetConstants(new MinBoxFilterHorizontalShader(box.Left, box.Right));
                            vxform.SetConstants(new MinBoxFilterVerticalShader(box.Top, box.Bottom));

                            hnode = hxform.CreateRef();
                            vnode = vxform.CreateRef();
                        }

                        break;

                    // Same wiring as the Min case, with the max shaders.
                    case BoxFilterOperation.Max:
                        using (PixelShaderTransform<MaxBoxFilterHorizontalShader> hxform = new(this.EffectContext))
                        using (PixelShaderTransform<MaxBoxFilterVerticalShader> vxform = new(this.EffectContext))
                        {
                            this.TransformGraph.AddNode(hxform);
                            this.TransformGraph.AddNode(vxform);
                            this.TransformGraph.ConnectNode(hxform, vxform, 0);

                            hxform.SetConstants(new MaxBoxFilterHorizontalShader(box.Left, box.Right));
                            vxform.SetConstants(new MaxBoxFilterVerticalShader(box.Top, box.Bottom));

                            hnode = hxform.CreateRef();
                            vnode = vxform.CreateRef();
                        }

                        break;

                    // Same wiring again, but the output is not a color: each channel carries its
                    // min and max as two 16-bit floats, built by the shaders below.
                    case BoxFilterOperation.MinMaxFloat16:
                        using (PixelShaderTransform<MinMaxFloat16BoxFilterHorizontalShader> hxform = new(this.EffectContext))
                        using (PixelShaderTransform<MinMaxFloat16BoxFilterVerticalShader> vxform = new(this.EffectContext))
                        {
                            this.TransformGraph.AddNode(hxform);
                            this.TransformGraph.AddNode(vxform);
                            this.TransformGraph.ConnectNode(hxform, vxform, 0);

                            hxform.SetConstants(new MinMaxFloat16BoxFilterHorizontalShader(box.Left, box.Right));
                            vxform.SetConstants(new MinMaxFloat16BoxFilterVerticalShader(box.Top, box.Bottom));

                            hnode = hxform.CreateRef();
                            vnode = vxform.CreateRef();
                        }

                        break;

                    default:
                        // Throws after the graph has already been cleared, which leaves it with no
                        // nodes.
                        throw ExceptionUtil.InvalidEnumArgumentException(op, "operation");
                }

                // The effect's input 0 enters at the horizontal node, and the vertical node's
                // result becomes the effect's output.
                this.TransformGraph.ConnectToEffectInput(0, hnode, 0);
                this.TransformGraph.SetOutputNode(vnode);
                // Releases the references taken by CreateRef once the wiring calls have used them.
                hnode.Dispose();
                vnode.Dispose();

                base.OnPrepareForRender(changeType);
            }
        }

        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MinBoxFilterHorizontalShader
            : IPixelShader<MinBoxFilterHorizontalShader>
        {
            /// <summary>
            /// Horizontal offset range, dxBegin inclusive to dxEnd exclusive.
            /// </summary>
            private readonly int dxBegin;
            private readonly int dxEnd;

            /// <summary>
            /// Reports the horizontal reach only, with zero vertical extent.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<MinBoxFilterHorizontalShader>.CreateTransform(in MinBoxFilterHorizontalShader shader)
            {
                return new BoxFilterTransform(RectInt32.FromEdges(shader.dxBegin, 0, shader.dxEnd, 0));
            }

            /// <summary>
            /// Starts at positive infinity so the first sample always wins; if dxBegin &gt;= dxEnd
            /// the loop never runs and every channel stays +infinity. Point filtering makes each
            /// offset read exactly one pixel.
            /// </summary>
            public Float4 Execute()
            {
                Float4 min = float.PositiveInfinity;

                for (int dx = dxBegin; dx < dxEnd; ++dx)
                {
                    Float4 sample = D2D.SampleInputAtOffset(0, new Float2(dx, 0));
                    min = Hlsl.Min(min, sample);
                }

                return min;
            }
        }

        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MinBoxFilterVerticalShader
            : IPixelShader<MinBoxFilterVerticalShader>
        {
            /// <summary>
            /// Vertical offset range, dyBegin inclusive to dyEnd exclusive.
            /// </summary>
            private readonly int dyBegin;
            private readonly int dyEnd;

            static IPixelShaderTransformImpl IPixelShader<MinBoxFilterVerticalShader>.CreateTransform(in MinBoxFilterVerticalShader shader)
            {
                // Reports the vertical reach only, with zero horizontal extent.
                return new BoxFilterTransform(RectInt32.FromEdges(0, shader.dyBegin, 0, shader.dyEnd));
            }

            /// <summary>
            /// Takes the minimum down a column of the row minimums from the horizontal pass; an
            /// empty range yields +infinity.
            /// </summary>
            public Float4 Execute()
            {
                Float4 min = float.PositiveInfinity;

                for (int dy = dyBegin; dy < dyEnd; ++dy)
                {
                    Float4 sample = D2D.SampleInputAtOffset(0, new Float2(0, dy));
                    min = Hlsl.Min(min, sample);
                }

                return min;
            }
        }

        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MaxBoxFilterHorizontalShader
            : IPixelShader<MaxBoxFilterHorizontalShader>
        {
            /// <summary>
            /// Horizontal offset range, dxBegin inclusive to dxEnd exclusive.
            /// </summary>
            private readonly int dxBegin;
            private readonly int dxEnd;

            static IPixelShaderTransformImpl IPixelShader<MaxBoxFilterHorizontalShader>.CreateTransform(in MaxBoxFilterHorizontalShader shader)
            {
                return new BoxFilterTransform(RectInt32.FromEdges(shader.dxBegin, 0, shader.dxEnd, 0));
            }

            /// <summary>
            /// Mirrors the min shader but starts at negative infinity; an empty range yields
            /// -infinity in every channel.
            /// </summary>
            public Float4 Execute()
            {
                Float4 max = float.NegativeInfinity;

                for (int dx = dxBegin; dx < dxEnd; ++dx)
                {
                    Float4 sample = D2D.SampleInputAtOffset(0, new Float2(dx, 0));
                    max = Hlsl.Max(max, sample);
                }

                return max;
            }
        }

        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MaxBoxFilterVerticalShader
            : IPixelShader<MaxBoxFilterVerticalShader>
        {
            /// <summary>
            /// Vertical offset range, dyBegin inclusive to dyEnd exclusive.
            /// </summary>
            private readonly int dyBegin;
            private readonly int dyEnd;

            static IPixelShaderTransformImpl IPixelShader<MaxBoxFilterVerticalShader>.CreateTransform(in MaxBoxFilterVerticalShader shader)
            {
                return new BoxFilterTransform(RectInt32.FromEdges(0, shader.dyBegin, 0, shader.dyEnd));
            }

            /// <summary>
            /// Takes the maximum down a column of the row maximums; an empty range yields
            /// -infinity.
            /// </summary>
            public Float4 Execute()
            {
                var max = (Float4)float.NegativeInfinity;

                for (int dy = dyBegin; dy < dyEnd; ++dy)
                {
                    var sample = D2D.SampleInputAtOffset(0, new Float2(0, dy));
                    max = Hlsl.Max(max, sample);
                }

                return max;
            }
        }

        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MinMaxFloat16BoxFilterHorizontalShader
            : IPixelShader<MinMaxFloat16BoxFilterHorizontalShader>
        {
            private readonly int dxBegin;
            private readonly int dxEnd;

            static IPixelShaderTransformImpl IPixelShader<MinMaxFloat16BoxFilterHorizontalShader>.CreateTransform(in MinMaxFloat16BoxFilterHorizontalShader shader)
            {
                return new BoxFilterTransform(RectInt32.FromEdges(shader.dxBegin, 0, shader.dxEnd, 0));
            }

            /// <summary>
            /// Tracks the min and the max of each channel separately across the row.
            /// </summary>
            public Float4 Execute()
            {
                Float4 min = float.PositiveInfinity;
                Float4 max = float.NegativeInfinity;

                for (int dx = dxBegin; dx < dxEnd; ++dx)
                {
                    Float4 sample = D2D.SampleInputAtOffset(0, new Float2(dx, 0));

                    min = Hlsl.Min(min, sample);
                    max = Hlsl.Max(max, sample);
                }

                // Min goes through the Floor conversion and max through the Ceiling one. The
                // vertical pass reads the low 16 bits of each channel as the min and the high 16
                // bits as the max, so the packing order must match that.
                var f16Lo = Float32ToFloat16Floor(min);
                var f16Hi = Float32ToFloat16Ceiling(max);
                var result = Pack2xFloat16IntoFloat32(f16Lo, f16Hi);

                return result;
            }
        }

        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MinMaxFloat16BoxFilterVerticalShader
            : IPixelShader<MinMaxFloat16BoxFilterVerticalShader>
        {
            private readonly int dyBegin;
            private readonly int dyEnd;

            static IPixelShaderTransformImpl IPixelShader<MinMaxFloat16BoxFilterVerticalShader>.CreateTransform(in MinMaxFloat16BoxFilterVerticalShader shader)
            {
                return new BoxFilterTransform(RectInt32.FromEdges(0, shader.dyBegin, 0, shader.dyEnd));
            }

            /// <summary>
            /// Unpacks each row's packed pair, combines the pairs down the column, and repacks the
            /// result.
            /// </summary>
            public Float4 Execute()
            {
                Float4 min = float.PositiveInfinity;
                Float4 max = float.NegativeInfinity;

                for (int dy = dyBegin; dy < dyEnd; ++dy)
                {
                    var sample = D2D.SampleInputAtOffset(0, new Float2(0, dy));
                    // Float16ToFloat32 uses the low 16 bits of each channel's raw bits, which hold
                    // the row min; shifting right by 16 brings the max half down.
                    Float4 sampleMin = Hlsl.Float16ToFloat32(Hlsl.AsUInt(sample));
                    Float4 sampleMax = Hlsl.Float16ToFloat32(Hlsl.AsUInt(sample) >> 16);

                    // Mins are compared only with mins and maxes only with maxes, so the final
                    // pair bounds the whole window.
                    min = Hlsl.Min(min, sampleMin);
                    max = Hlsl.Max(max, sampleMax);
                }

                // Repacks in the same layout the horizontal pass produced, so the effect's output
                // keeps that format.
                var f16Lo = Float32ToFloat16Floor(min);
                var f16Hi = Float32ToFloat16Ceiling(max);
                var result = Pack2xFloat16IntoFloat32(f16Lo, f16Hi);

                return result;
            }
        }

        private sealed partial class BoxFilterTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            /// <summary>
            /// The pass's sampling offsets, widened to 64-bit from the 32-bit constructor argument.
            /// </summary>
            private readonly RectInt64 box;

            public BoxFilterTransform(RectInt32 box)
            {
                this.box = box;
            }

            /// <summary>
            /// The output rectangle comes from MapInvalidRect for input 0. The opaque sub-rectangle
            /// is reported as zero, so no region of the output is declared opaque.
            /// </summary>
            public void MapInputRectsToOutputRect(ReadOnlySpan<RectInt32> inputRects, ReadOnlySpan<RectInt32> inputOpaqueSubRects, out RectInt32 outputRect, out RectInt32 outputOpaqueSubRect)
            {
                MapInvalidRect(0, inputRects[0], out outputRect);
                outputOpaqueSubRect = RectInt32.Zero;
            }
        }
    }
}
