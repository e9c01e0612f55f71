/*
 * Builds ordered-dither threshold tables for each PdnOrderedDitherMatrix kind as row-major float
 * arrays centred on zero. Every kind first produces integer ranks: fixed tables for the spirals, a
 * bit-interleaving formula for Bayer, a seeded shuffle for white noise and a seeded
 * void-and-cluster search for blue noise. Normalize then spreads those ranks evenly inside (-0.5,
 * 0.5). The seeded kinds start the same xorshift generator from MixSeed, so equal seeds give equal
 * tables. Rank buffers are rented scratch disposed inside each helper, while the returned float
 * array belongs to the caller.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Numerics;
using System.Diagnostics;
using System.Numerics;

namespace PaintDotNet.Effects.Gpu;

internal static class PdnOrderedDitherMatrixExtensions
{
    /// <summary>
    /// Row-major rank tables. In Spiral4x4, rank 0 sits near the centre and the ranks grow outward
    /// from it.
    /// </summary>
    private static ReadOnlySpan<int> Spiral4x4 =>
    [
        15,  4,  8, 12,
        11,  0,  1,  5,
         7,  3,  2,  9,
        14, 10,  6, 13,
    ];

    private static ReadOnlySpan<int> Spiral8x8 =>
    [
        61, 57, 45, 33, 28, 40, 52, 60,
        53, 49, 27, 20, 16, 24, 48, 56,
        41, 37, 15,  4,  8, 12, 36, 44,
        31, 19, 11,  0,  1,  5, 21, 32,
        34, 23,  7,  3,  2,  9, 17, 29,
        46, 38, 14, 10,  6, 13, 39, 43,
        58, 50, 26, 18, 22, 25, 51, 55,
        62, 54, 42, 30, 35, 47, 59, 63,
    ];

    /// <summary>
    /// The dual spirals repeat ranks: DualSpiral4x4 uses 0 to 7 across 16 cells. Cells that share a
    /// rank get equal thresholds.
    /// </summary>
    private static ReadOnlySpan<int> DualSpiral4x4 =>
    [
         0,  1,  5,  6,
         3,  2,  4,  7,
         5,  6,  0,  1,
         4,  7,  3,  2,
    ];

    private static ReadOnlySpan<int> DualSpiral8x8 =>
    [
        15,  4,  8, 12, 19, 23, 26, 16,
        11,  0,  1,  5, 25, 30, 31, 20,
         7,  3,  2,  9, 22, 29, 28, 24,
        14, 10,  6, 13, 18, 27, 21, 17,
        19, 23, 26, 16, 15,  4,  8, 12,
        25, 30, 31, 20, 11,  0,  1,  5,
        22, 29, 28, 24,  7,  3,  2,  9,
        18, 27, 21, 17, 14, 10,  6, 13,
    ];

    /// <summary>
    /// Creates threshold offsets in <c>[-0.5, 0.5]</c>.
    /// </summary>
    /// <returns>
    /// A thresholds array for the matrix and seed.
    /// Dispose it to return it to the pool.
    /// </returns>
    public static RentedArray<float> CreateThresholds(this PdnOrderedDitherMatrix matrix, uint seed)
    {
        // An enum value with no arm throws instead of returning an empty table.
        return matrix switch
        {
            PdnOrderedDitherMatrix.Bayer2x2 => CreateBayerThresholds(2),
            PdnOrderedDitherMatrix.Bayer4x4 => CreateBayerThresholds(4),
            PdnOrderedDitherMatrix.Bayer8x8 => CreateBayerThresholds(8),
            PdnOrderedDitherMatrix.Bayer16x16 => CreateBayerThresholds(16),
            PdnOrderedDitherMatrix.Spiral4x4 => Normalize(Spiral4x4),
            PdnOrderedDitherMatrix.Spiral8x8 => Normalize(Spiral8x8),
            PdnOrderedDitherMatrix.DualSpiral4x4 => Normalize(DualSpiral4x4),
            PdnOrderedDitherMatrix.DualSpiral8x8 => Normalize(DualSpiral8x8),
            PdnOrderedDitherMatrix.BlueNoise16x16 => CreateBlueNoiseThresholds(16, seed),
            PdnOrderedDitherMatrix.BlueNoise32x32 => CreateBlueNoiseThresholds(32, seed),
            PdnOrderedDitherMatrix.BlueNoise64x64 => CreateBlueNoiseThresholds(64, seed),
            PdnOrderedDitherMatrix.WhiteNoise8x8 => CreateWhiteNoiseThresholds(8, seed),
            PdnOrderedDitherMatrix.WhiteNoise16x16 => CreateWhiteNoiseThresholds(16, seed),
            PdnOrderedDitherMatrix.WhiteNoise32x32 => CreateWhiteNoiseThresholds(32, seed),
            PdnOrderedDitherMatrix.WhiteNoise64x64 => CreateWhiteNoiseThresholds(64, seed),
            _ => throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(matrix, nameof(matrix))),
        };
    }

    private static RentedArray<float> CreateBayerThresholds(int size)
    {
        using RentedArray<int> ranks = new(size * size, false);

        // ranks is disposed on return, but Normalize has already written its results into a
        // separate rented array.
        return Normalize(CreateBayer(size, ranks));
    }

    private static RentedArray<float> CreateBlueNoiseThresholds(int size, uint seed)
    {
        using RentedArray<int> ranks = new(size * size, false);

        return Normalize(CreateBlueNoise(size, seed, ranks));
    }

    private static RentedArray<float> CreateWhiteNoiseThresholds(int size, uint seed)
    {
        using RentedArray<int> ranks = new(size * size, false);

        return Normalize(CreateWhiteNoise(size, seed, ranks));
    }

    /// <summary>
    /// Checks if a given matrix uses the provided seed or always produces the same output.
    /// </summary>
    public static bool UsesSeed(this PdnOrderedDitherMatrix matrix)
    {
        return matrix switch
        {
            PdnOrderedDitherMatrix.BlueNoise16x16 => true,
            PdnOrderedDitherMatrix.BlueNoise32x32 => true,
            PdnOrderedDitherMatrix.BlueNoise64x64 => true,
            PdnOrderedDitherMatrix.WhiteNoise8x8 => true,
            PdnOrderedDitherMatrix.WhiteNoise16x16 => true,
            PdnOrderedDitherMatrix.WhiteNoise32x32 => true,
            PdnOrderedDitherMatrix.WhiteNoise64x64 => true,
            _ => false
        };
    }

    /// <summary>
    /// count is the largest rank plus one, so threshold = (rank + 0.5) / count - 0.5. For Bayer 2x2
    /// (count 4), rank 0 gives -0.375 and rank 3 gives 0.375, so values stay strictly inside the
    /// documented range.
    /// </summary>
    private static RentedArray<float> Normalize(ReadOnlySpan<int> ranks)
    {
        int count = 0;

        for (int i = 0; i < ranks.Length; i++)
        {
            // Using max + 1 rather than ranks.Length keeps repeated-rank tables such as
            // DualSpiral4x4 (count 8) spread over the full range.
            count = Math.Max(count, ranks[i] + 1);
        }

        RentedArray<float> thresholds = new(ranks.Length, false);
        Span<float> thresholdsSpan = thresholds;

        for (int i = 0; i < ranks.Length; i++)
        {
            thresholdsSpan[i] = (ranks[i] + 0.5f) / count - 0.5f;
        }

        return thresholds;
    }

    /// <summary>
    /// Asserts that each rank 0..count-1 occurs exactly once; the Conditional attribute removes
    /// calls outside DEBUG builds.
    /// </summary>
    [Conditional("DEBUG")]
    private static void VerifyDenseRanking(ReadOnlySpan<int> ranks, int count)
    {
        using RentedArray<int> occurrences = new(count, true);

        for (int i = 0; i < ranks.Length; i++)
        {
            occurrences[ranks[i]]++;
        }

        for (int i = 0; i < count; i++)
        {
            Debug.Assert(occurrences[i] == 1);
        }
    }

    private static ReadOnlySpan<int> CreateBayer(int size, Span<int> ranks)
    {
        // Sizes passed here are powers of two, so bits is exact: 16 gives 4, and ranks cover
        // 0..255.
        int bits = BitOperations.Log2((uint)size);

        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                ranks[y * size + x] = GetBayerValue(x, y, bits);
            }
        }

        return ranks[..(size * size)];
    }

    private static int GetBayerValue(int x, int y, int bits)
    {
        int result = 0;

        for (int i = 0; i < bits; i++)
        {
            int xb = (x >> i) & 1;
            int yb = (y >> i) & 1;

            // Each bit level appends two bits, so the lowest coordinate bits end up most
            // significant. For bits = 1: (0,0) gives 0, (1,0) gives 2, (0,1) gives 3 and (1,1)
            // gives 1.
            result = (result << 2) | ((xb ^ yb) << 1) | yb;
        }

        return result;
    }

    /// <summary>
    /// Starts from the identity permutation and Fisher–Yates shuffles it, so each rank appears
    /// exactly once.
    /// </summary>
    private static ReadOnlySpan<int> CreateWhiteNoise(int size, uint seed, Span<int> ranks)
    {
        int count = size * size;

        for (int i = 0; i < count; i++)
        {
            ranks[i] = i;
        }

        // Xorshift maps a zero state to zero forever, which is why MixSeed never returns zero.
        uint state = MixSeed(seed);

        for (int i = count - 1; i > 0; i--)
        {
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;

            // j falls in [0, i], so cell i swaps with itself or with an unvisited cell.
            int j = (int)(state % (uint)(i + 1));

            ref int a = ref ranks[i];
            ref int b = ref ranks[j];

            (a, b) = (b, a);
        }

        return ranks[..count];
    }

    private static uint MixSeed(uint seed)
    {
        // Scrambles the seed so that nearby seeds such as 0 and 1 start the generator far apart.
        uint mixed = (seed + 0x9E3779B9U) * 0x9E3779B1U;

        mixed ^= mixed >> 15;
        mixed *= 0x85EBCA77U;
        mixed ^= mixed >> 13;

        return mixed != 0 ? mixed : 0x9E3779B9U;
    }

    private static ReadOnlySpan<int> CreateBlueNoise(int size, uint seed, Span<int> ranks)
    {
        int count = size * size;
        // About a tenth of the cells seed the pattern: 25 for 16x16, 409 for 64x64.
        int initial = count / 10;
        const double sigma = 1.9;

        using RentedArray<double> kernel = new(count, false);
        Span<double> kernelSpan = kernel;

        for (int y = 0; y < size; y++)
        {
            // Distance wraps around the tile edges, so the table repeats without seams; at size
            // 16, x = 15 has dx = 1.
            int dy = Math.Min(y, size - y);

            for (int x = 0; x < size; x++)
            {
                int dx = Math.Min(x, size - x);

                // A Gaussian of the wrapped distance from cell 0; AddPoint shifts it onto other
                // cells.
                kernelSpan[y * size + x] = Math.Exp(-(dx * dx + dy * dy) / (2 * sigma * sigma));
            }
        }

        using RentedArray<bool> filled0 = new(count, true);
        Span<bool> filledSpan = filled0;

        using RentedArray<double> density0 = new(count, true);
        using RentedArray<bool> filled = new(count, false);
        using RentedArray<double> density = new(count, false);

        Span<double> densitySpan = density0;
        uint state = MixSeed(seed);
        int nextRank = 0;

        // Collisions retry without counting, so exactly initial distinct cells end up filled.
        while (nextRank < initial)
        {
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;

            int index = (int)(state % (uint)count);

            if (filledSpan[index])
            {
                continue;
            }

            filledSpan[index] = true;
            AddPoint(densitySpan, kernelSpan, size, index, 1);
            nextRank++;
        }

        // Moves the tightest cluster point into the largest void until the pattern settles. Each
        // pass keeps the filled count at initial, and the loop runs for at most count passes.
        for (int pass = 0; pass < count; pass++)
        {
            int cluster = FindExtreme(densitySpan, filledSpan, wantFilled: true, wantMax: true);

            filledSpan[cluster] = false;
            AddPoint(densitySpan, kernelSpan, size, cluster, -1);

            int void0 = FindExtreme(densitySpan, filledSpan, wantFilled: false, wantMax: false);

            filledSpan[void0] = true;
            AddPoint(densitySpan, kernelSpan, size, void0, 1);

            // Removing the cluster point makes its cell unfilled, so it can come back as the
            // largest void; the pattern is then stable.
            if (void0 == cluster)
            {
                break;
            }
        }

        // Saves the settled pattern, because the next phase takes it apart and the final phase
        // must start from it again.
        filledSpan.CopyTo(filled);
        densitySpan.CopyTo(density);

        // Removing the tightest cluster first gives it the highest initial rank, so points removed
        // later, which lie in sparser areas, get lower ranks.
        for (int initialRank = initial - 1; initialRank >= 0; initialRank--)
        {
            int cluster = FindExtreme(densitySpan, filledSpan, wantFilled: true, wantMax: true);

            filledSpan[cluster] = false;
            AddPoint(densitySpan, kernelSpan, size, cluster, -1);
            ranks[cluster] = initialRank;
        }

        // Restores the saved pattern and ranks the remaining count - initial cells by repeatedly
        // filling the largest void, so every cell ends with exactly one rank.
        filledSpan = filled;
        densitySpan = density;

        for (int rank = initial; rank < count; rank++)
        {
            int void0 = FindExtreme(densitySpan, filledSpan, wantFilled: false, wantMax: false);

            filledSpan[void0] = true;
            AddPoint(densitySpan, kernelSpan, size, void0, 1);
            ranks[void0] = rank;
        }

        ReadOnlySpan<int> result = ranks[..count];

        return result;
    }

    private static void AddPoint(
        Span<double> density,
        ReadOnlySpan<double> kernel,
        int size,
        int index,
        double sign)
    {
        // Adds or subtracts the kernel centred on index, wrapping around the edges, which keeps
        // density equal to the kernel sum over filled cells. Each call touches all count cells, so
        // a full blue-noise build costs about count squared updates.
        int x0 = index % size;
        int y0 = index / size;

        for (int y = 0; y < size; y++)
        {
            int wy = (y - y0 + size) % size;

            for (int x = 0; x < size; x++)
            {
                int wx = (x - x0 + size) % size;

                density[y * size + x] += sign * kernel[wy * size + wx];
            }
        }
    }

    private static int FindExtreme(
        ReadOnlySpan<double> density,
        ReadOnlySpan<bool> filled,
        bool wantFilled,
        bool wantMax)
    {
        // Returns -1 when no cell has the wanted filled state, but every caller here always has at
        // least one. Strict comparisons keep the lowest index on ties.
        int bestIndex = -1;
        double best = wantMax
            ? double.NegativeInfinity
            : double.PositiveInfinity;

        for (int i = 0; i < density.Length; i++)
        {
            if (filled[i] != wantFilled)
            {
                continue;
            }

            if (wantMax ? (density[i] > best) : (density[i] < best))
            {
                best = density[i];
                bestIndex = i;
            }
        }

        return bestIndex;
    }
}
