using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class MedianSamplerEffect
{
    internal sealed partial class Impl
    {
        internal readonly partial struct HiLoP0orP1Shader
        {
            /// <summary>
            /// Percentile 0 or 1: the lowest (selectMinOrMax) or highest value of each channel
            /// over all sampling offsets. Each texel of the run list holds one horizontal run as
            /// the bits of the ints (X, Y, length, 0), as OnPrepareForRender packs them.
            /// </summary>
            public Float4 Execute()
            {
                Float4 result = this.selectMinOrMax ? (Float4)float.MaxValue : (Float4)float.MinValue;

                int runCount = this.samplingOffsetsRle.Width;
                for (int i = 0; i < runCount; ++i)
                {
                    Int4 run = Hlsl.AsInt(this.samplingOffsetsRle[i]);
                    for (int dx = 0; dx < run.Z; ++dx)
                    {
                        Float4 sample = D2D.SampleInputAtOffset(0, new Float2(run.X + dx, run.Y));
                        result = this.selectMinOrMax ? Hlsl.Min(result, sample) : Hlsl.Max(result, sample);
                    }
                }

                return result;
            }
        }

        private sealed partial class HiLoTransform
        {
            /// <summary>
            /// An output pixel reads the input over the sampling rect around it, so the rect is
            /// moved by the sampling rect's location and grown by its size (the same rule as
            /// OutputCropPrefixTransform), in 64 bits and then clamped to the logical bounds.
            /// </summary>
            public void MapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                var offsetRect = RectInt64.Offset(invalidInputRect, this.samplingRect.Location);
                var grownRect = new RectInt64(
                    offsetRect.Location,
                    width: offsetRect.Width + this.samplingRect.Width,
                    height: offsetRect.Height + this.samplingRect.Height);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(grownRect, RectInt32.LogicallyInfinite);
            }
        }
    }
}
