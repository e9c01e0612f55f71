namespace PaintDotNet.Direct2D1.Effects;

using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

internal sealed partial class SampledKernelBlurEffect
{
    internal readonly partial struct SampledKernelBlurShader
    {
        /// <summary>
        /// Each sample info holds the tap's offset in X and Y and its weight in W. The taps are
        /// summed by weight and divided by the weight sum, so the weights need not add up to one.
        /// </summary>
        public Float4 Execute()
        {
            Float4 sum = default(Float4);

            for (int i = 0; i < this.samplesCount; ++i)
            {
                Float4 sampleInfo = this.sampleInfos[i];
                sum += D2D.SampleInputAtOffset(0, sampleInfo.XY) * sampleInfo.W;
            }

            return sum / this.weightsSum;
        }
    }

    private sealed partial class SampledKernelBlurTransform
    {
        /// <summary>
        /// An output pixel reads the input at its own position plus each offset of the sampling
        /// rect, so a changed input rect reaches the outputs it lies at those offsets from: its
        /// edges move back by the rect's far edges and forward by its near edges. The edges are
        /// taken in 64 bits and clamped to the logical bounds.
        /// </summary>
        public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            var outputRect = RectInt64.FromEdges(
                (long)invalidInputRect.Left - samplingRect.Right,
                (long)invalidInputRect.Top - samplingRect.Bottom,
                (long)invalidInputRect.Right - samplingRect.Left,
                (long)invalidInputRect.Bottom - samplingRect.Top);

            invalidOutputRect = (RectInt32)RectInt64.Intersect(outputRect, RectInt32.LogicallyInfinite);
        }

        /// <summary>
        /// An output rect needs the input over itself moved by every offset of the sampling rect.
        /// </summary>
        public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            var inputRect = RectInt64.FromEdges(
                (long)outputRect.Left + samplingRect.Left,
                (long)outputRect.Top + samplingRect.Top,
                (long)outputRect.Right + samplingRect.Right,
                (long)outputRect.Bottom + samplingRect.Bottom);

            inputRects.Fill((RectInt32)RectInt64.Intersect(inputRect, RectInt32.LogicallyInfinite));
        }
    }
}
