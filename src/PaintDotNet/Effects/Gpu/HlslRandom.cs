using ComputeSharp;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Random numbers inside pixel shaders, from the PCG family: a state is seeded from the effect's
    /// seed and a cell position, so every pixel of a cell draws the same stream, and each draw
    /// advances the state.
    /// </summary>
    internal static class HlslRandom
    {
        /// <summary>
        /// The start state of the stream of the cell at <paramref name="position"/> (floored to whole
        /// cells); neighbouring cells get unrelated streams.
        /// </summary>
        public static uint PcgInitializedSeed(uint seed, Float2 position)
        {
            uint x = (uint)(int)Hlsl.Floor(position.X);
            uint y = (uint)(int)Hlsl.Floor(position.Y);
            return PcgHash(seed ^ PcgHash(x ^ PcgHash(y)));
        }

        /// <summary>
        /// Advances <paramref name="state"/> one PCG step and returns a float in [0, 1) made of the
        /// top 24 bits of the permuted output.
        /// </summary>
        public static float PcgNextFloat(ref uint state)
        {
            state = state * 747796405u + 2891336453u;
            uint word = ((state >> (int)((state >> 28) + 4u)) ^ state) * 277803737u;
            word = (word >> 22) ^ word;
            return (word >> 8) * (1.0f / 16777216.0f);
        }

        // One PCG step followed by its output permutation (RXS-M-XS), as a hash of one word.
        private static uint PcgHash(uint input)
        {
            uint state = input * 747796405u + 2891336453u;
            uint word = ((state >> (int)((state >> 28) + 4u)) ^ state) * 277803737u;
            return (word >> 22) ^ word;
        }
    }
}
