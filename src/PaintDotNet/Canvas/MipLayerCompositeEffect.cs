/*
 * Composites a stack of layers into one color image through a Direct2D transform graph. Each layer
 * arrives as a pair of consecutive effect inputs: a color image at an even index and a coverage
 * image at the next odd index. OnPrepareForRender rebuilds a chain of pixel shader transforms
 * whenever the pair count changes. In that chain each step blends the next layer over the running
 * result, while a parallel chain carries the running coverage forward. Both shaders call
 * CalculateColorAndCoverage, so the color chain and the coverage chain follow the same per-pixel
 * rule.
 */
using System;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Windows;
using ComputeSharp;
using ComputeSharp.D2D1;

#nullable enable

namespace PaintDotNet.Canvas;

internal sealed class MipLayerCompositeEffect
   : CustomEffect<MipLayerCompositeEffect.Props>
{
    public MipLayerCompositeEffect(IDeviceEffectFactory factory)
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
        /// At least one color/coverage pair is required.
        /// </summary>
        protected override int? GetMinInputs()
        {
            return 2;
        }

        /// <summary>
        /// int.MaxValue is odd, so subtracting one keeps the maximum even and lets every input
        /// belong to a pair.
        /// </summary>
        protected override int? GetMaxInputs()
        {
            return int.MaxValue - 1;
        }
    }

    internal sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Both lists are indexed by layer, and the transform at index i blends pair i. Slot 0 is
        /// never assigned because the bottom layer needs no shader.
        /// </summary>
        private PooledArrayList<PixelShaderTransform<AccumulateColorShader>> accumulateColorShaders;
        private PooledArrayList<PixelShaderTransform<AccumulateCoverageShader>> accumulateCoverageShaders;

        public Impl()
        {
            accumulateColorShaders = PooledArrayList<PixelShaderTransform<AccumulateColorShader>>.Get();
            accumulateCoverageShaders = PooledArrayList<PixelShaderTransform<AccumulateCoverageShader>>.Get();
        }

        /// <summary>
        /// Elements are disposed only on the disposing path, while the lists themselves are
        /// released in both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposableUtil.FreeContents(accumulateColorShaders);
                DisposableUtil.FreeContents(accumulateCoverageShaders);
            }

            DisposableUtil.Free(ref accumulateColorShaders, disposing);
            DisposableUtil.Free(ref accumulateCoverageShaders, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Integer division drops a trailing unpaired input; for example, 7 inputs give 3
            // layers and input 6 is never connected.
            int count = TransformGraph.InputCount / 2;

            // The graph is rebuilt only when the layer count changes; otherwise the existing nodes
            // and connections are reused.
            if (count != accumulateColorShaders.Count)
            {
                TransformGraph.Clear();

                // Old transforms are disposed before the lists are resized, and the
                // null-conditional calls skip slot 0, which holds no transform.
                for (int i = 0; i < accumulateColorShaders.Count; ++i)
                {
                    accumulateColorShaders[i]?.Dispose();
                    accumulateCoverageShaders[i]?.Dispose();
                }

                accumulateColorShaders.Count = count;
                accumulateCoverageShaders.Count = count;

                // Layer 0 is the starting destination, so one color shader and one coverage shader
                // are created for each layer above it; 3 pairs give 2 of each.
                for (int i = 1; i < count; ++i)
                {
                    accumulateColorShaders[i] = new PixelShaderTransform<AccumulateColorShader>(EffectContext);
                    TransformGraph.AddNode(accumulateColorShaders[i]);

                    accumulateCoverageShaders[i] = new PixelShaderTransform<AccumulateCoverageShader>(EffectContext);
                    TransformGraph.AddNode(accumulateCoverageShaders[i]);

                    // The first step reads the bottom pair straight from effect inputs 0 and 1 as
                    // its destination; later steps read the previous step's color and coverage
                    // outputs instead.
                    if (i == 1)
                    {
                        // source:
                        TransformGraph.ConnectToEffectInput(0, accumulateColorShaders[i], 0);
                        TransformGraph.ConnectToEffectInput(1, accumulateColorShaders[i], 1);

                        // prior coverage
                        TransformGraph.ConnectToEffectInput(1, accumulateCoverageShaders[i], 0);
                    }
                    else
                    {
                        // source:
                        TransformGraph.ConnectNode(accumulateColorShaders[i - 1], accumulateColorShaders[i], 0);
                        // The running coverage from the previous coverage shader acts as the
                        // destination coverage when this layer's color is blended.
                        TransformGraph.ConnectNode(accumulateCoverageShaders[i - 1], accumulateColorShaders[i], 1);

                        // prior coverage
                        TransformGraph.ConnectNode(accumulateCoverageShaders[i - 1], accumulateCoverageShaders[i], 0);
                    }

                    // source:
                    TransformGraph.ConnectToEffectInput(i * 2, accumulateColorShaders[i], 2);
                    // Layer i's color and coverage come from inputs 2i and 2i+1; with i = 2 these
                    // are inputs 4 and 5.
                    TransformGraph.ConnectToEffectInput((i * 2) + 1, accumulateColorShaders[i], 3);

                    // destination:
                    TransformGraph.ConnectToEffectInput((i * 2) + 1, accumulateCoverageShaders[i], 1);
                }
            }

            // Zero layers give an empty output and one layer passes input 0 through unchanged.
            // With more layers the output is the last color shader, which holds the whole
            // accumulated stack.
            if (count == 0)
            {
                using (var transform = new EffectTransform<EmptyEffect>(new EmptyEffect(EffectContext), takeOwnershipOfEffect: true))
                {
                    TransformGraph.AddNode(transform);
                    TransformGraph.SetOutputNode(transform);
                }
            }
            else if (count == 1)
            {
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                TransformGraph.SetOutputNode(accumulateColorShaders[count - 1]);
            }

            base.OnPrepareForRender(changeType);
        }

        /// <summary>
        /// Blends a source layer over a destination using only the A channel of each coverage
        /// input. For example, with destination coverage 0.8 and source coverage 0.5, the total is
        /// 0.8 and 0.3 remains for the destination, so the result is 0.375 times the destination
        /// color plus the source color.
        /// </summary>
        private static void CalculateColorAndCoverage(
            Float4 destinationColor,
            Float4 destinationCoverage,
            Float4 sourceColor,
            Float4 sourceCoverage,
            out Float4 outputColor,
            out Float4 outputCoverage)
        {
            float totalCoverage = Hlsl.Max(destinationCoverage.A, sourceCoverage.A);
            // This is the coverage left to the destination after the source. When the source
            // coverage is at least the destination's, it is 0 and the combined color reduces to
            // the source color.
            float destinationCoverage2 = totalCoverage - sourceCoverage.A;
            Float4 combinedColor = ((destinationCoverage2 / totalCoverage) * destinationColor) + sourceColor;
            bool sourceCoverageIs0 = sourceCoverage.A <= 0;
            bool destinationCoverageIs0 = destinationCoverage.A <= 0;

            // The zero-coverage cases are tested first, so when both coverages are 0 and
            // totalCoverage is 0, the division result in combinedColor is discarded.
            outputColor = sourceCoverageIs0 && destinationCoverageIs0
                        ? Float4.Zero
                        : destinationCoverageIs0
                        ? sourceColor
                        : sourceCoverageIs0
                        ? destinationColor
                        : combinedColor;

            // Coverage combines by maximum rather than by summing; 0.8 and 0.5 give 0.8.
            outputCoverage = totalCoverage;
        }

        [D2DInputCount(4)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(2)]
        [D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(3)]
        [D2DInputDescription(3, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct AccumulateColorShader
            : IPixelShader<AccumulateColorShader>
        {
            static IPixelShaderTransformImpl IPixelShader<AccumulateColorShader>.CreateTransform(
                in AccumulateColorShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <summary>
            /// Inputs 0 to 3 match the graph wiring: running color, running coverage, layer color
            /// and layer coverage. Point filtering and trivial sampling mean each output pixel
            /// reads only the same pixel of each input.
            /// </summary>
            public Float4 Execute()
            {
                Float4 destinationColor = D2D.GetInput(0);
                Float4 destinationCoverage = D2D.GetInput(1);
                Float4 sourceColor = D2D.GetInput(2);
                Float4 sourceCoverage = D2D.GetInput(3);

                CalculateColorAndCoverage(
                    destinationColor,
                    destinationCoverage,
                    sourceColor,
                    sourceCoverage,
                    out Float4 outputColor,
                    out _);

                return outputColor;
            }
        }

        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct AccumulateCoverageShader
            : IPixelShader<AccumulateCoverageShader>
        {
            static IPixelShaderTransformImpl IPixelShader<AccumulateCoverageShader>.CreateTransform(
                in AccumulateCoverageShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                Float4 destinationCoverage = D2D.GetInput(0);
                Float4 sourceCoverage = D2D.GetInput(1);

                // Constant colors of one are passed because only the coverage output is kept and
                // the color result is discarded.
                CalculateColorAndCoverage(
                    Float4.One,
                    destinationCoverage,
                    Float4.One,
                    sourceCoverage,
                    out _,
                    out Float4 outputCoverage);

                return outputCoverage;
            }
        }
    }
}
