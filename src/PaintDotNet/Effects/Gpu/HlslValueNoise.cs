using ComputeSharp;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Smooth value noise for pixel shaders: a random value (HlslRandom) at each lattice point,
    /// blended between the four corners of a cell with the smoothstep curve; and its fractal sum.
    /// Shared by the Dents and Clouds kernels.
    /// </summary>
    internal static class HlslValueNoise
    {
        /// <summary>
        /// Noise in [0, 1) at <paramref name="position"/> (in lattice cells).
        /// </summary>
        public static float Noise(uint seed, Float2 position)
        {
            Float2 cell = Hlsl.Floor(position);
            Float2 f = position - cell;
            Float2 s = f * f * (new Float2(3f, 3f) - (2f * f));

            uint state00 = HlslRandom.PcgInitializedSeed(seed, cell);
            uint state10 = HlslRandom.PcgInitializedSeed(seed, cell + new Float2(1f, 0f));
            uint state01 = HlslRandom.PcgInitializedSeed(seed, cell + new Float2(0f, 1f));
            uint state11 = HlslRandom.PcgInitializedSeed(seed, cell + new Float2(1f, 1f));

            float v00 = HlslRandom.PcgNextFloat(ref state00);
            float v10 = HlslRandom.PcgNextFloat(ref state10);
            float v01 = HlslRandom.PcgNextFloat(ref state01);
            float v11 = HlslRandom.PcgNextFloat(ref state11);

            return Hlsl.Lerp(Hlsl.Lerp(v00, v10, s.X), Hlsl.Lerp(v01, v11, s.X), s.Y);
        }

        /// <summary>
        /// The sum of <paramref name="octaves"/> layers of noise, each of twice the frequency and
        /// <paramref name="persistence"/> times the amplitude of the one before, scaled back to
        /// [0, 1).
        /// </summary>
        public static float Fractal(uint seed, Float2 position, int octaves, float persistence)
        {
            float sum = 0f;
            float amplitude = 1f;
            float amplitudes = 0f;
            Float2 p = position;

            for (int i = 0; i < octaves; ++i)
            {
                sum += amplitude * Noise(seed + (uint)i, p);
                amplitudes += amplitude;
                amplitude *= persistence;
                p *= 2f;
            }

            return sum / amplitudes;
        }
    }
}
