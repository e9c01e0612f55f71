using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnReduceNoiseEffect
{
    internal sealed partial class Impl
    {
        internal readonly partial struct Shader
        {
            /// <summary>
            /// The pixel's intensity is ranked among the intensities of the disc of offsets around
            /// it (the pixel itself included): rank is the fraction of the area at or below it. A
            /// pixel ranked at either end of its neighbourhood stands out as noise, one ranked in
            /// the middle does not. Its colour moves toward the mean colour of the disc by the weight
            /// 1 - (1 - |2 rank - 1|)^-factor, so a factor of 0 (zero strength) keeps every pixel, and
            /// the lowest or highest pixel of its disc takes the mean. Alpha keeps its value.
            /// </summary>
            public Float4 Execute()
            {
                Float4 input = D2D.GetInput(0);
                float intensity = GetIntensity(input.RGB);
                Float4 sum = default(Float4);
                float atOrBelow = 0;

                // The width equals the row count, 2 * radius + 1.
                int soriLength = this.samplingOffsetsRle.Width;

                for (int sori = 0; sori < soriLength; ++sori)
                {
                    // Each row is (first dx, dy, run length), bit-cast into the float channels.
                    Int3 dxdyLen = Hlsl.AsInt(this.samplingOffsetsRle[sori].XYZ);
                    float dy = dxdyLen.Y;
                    int dxEnd = dxdyLen.X + dxdyLen.Z;

                    for (int dx = dxdyLen.X; dx < dxEnd; ++dx)
                    {
                        Float4 sample = D2D.SampleInputAtOffset(0, new Float2(dx, dy));
                        sum += sample;

                        if (GetIntensity(sample.RGB) <= intensity)
                        {
                            atOrBelow += 1;
                        }
                    }
                }

                return Reduce(input, sum, atOrBelow, this.area, this.factor);
            }

            /// <summary>
            /// The pixel rule of <see cref="Execute"/>, from the disc's colour sum and the count of
            /// its samples at or below the pixel's intensity.
            /// </summary>
            internal static Float4 Reduce(Float4 input, Float4 sum, float atOrBelow, float area, float factor)
            {
                float rank = atOrBelow / area;
                float centrality = 1 - Hlsl.Abs((2 * rank) - 1);
                float weight = 1 - Hlsl.Pow(centrality, -factor);
                Float3 mean = sum.RGB / area;

                return new Float4(Hlsl.Lerp(input.RGB, mean, weight), input.A);
            }
        }
    }
}
