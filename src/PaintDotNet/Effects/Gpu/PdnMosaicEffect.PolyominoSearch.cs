using System;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    /// <summary>
    /// The depth-first search the tetromino and pentomino packers share: what differs between
    /// them (the period, the cells of a piece, the orientations and how a cell is coded) comes
    /// from the packer's IPacker.
    /// </summary>
    private static class PolyominoSearch
    {
        public interface IPacker
        {
            static abstract int PeriodCells { get; }

            static abstract int PieceCells { get; }

            static abstract int OrientationCount { get; }

            /// <summary>The code a placed cell holds (the code CollectPieces reads).</summary>
            static abstract int CellCode(int pieceIndex, int orientationIndex, int cell);

            static abstract void PrepareSearchLevel(
                ref Pcg32Random rng,
                ReadOnlySpan<int> grid,
                int hint,
                int depth,
                Span<int> frontiers,
                Span<int> positions,
                Span<int> orders);

            static abstract void ComputeTargetCells(int frontier, int orientationIndex, Span<int> target);

            static abstract bool EmptyRegionsAreFillable(ReadOnlySpan<int> grid);
        }

        /// <summary>
        /// One depth-first search for a tiling of the period: each level covers the first empty
        /// cell (in row-major order) with a piece of one of the orientations, tried in the order
        /// that PrepareSearchLevel shuffled for that level, and backs up to the level before when
        /// none fits. Cells hold -1 while empty, else the packer's CellCode.
        /// </summary>
        public static bool TryPack<TPacker>(ref Pcg32Random rng, Span<int> grid)
            where TPacker : IPacker
        {
            int cellCount = TPacker.PeriodCells * TPacker.PeriodCells;
            int maxPieces = cellCount / TPacker.PieceCells;
            int orientationCount = TPacker.OrientationCount;

            // Placements one search may test against EmptyRegionsAreFillable (eight times the
            // pieces of a tiling) before it gives up, so that Pack's next attempt draws a fresh
            // order (and after its last attempt falls back to its lattice).
            int maxRegionChecks = 8 * cellCount / TPacker.PieceCells;

            // Placements tested without the search getting deeper than it has been, after which
            // the search counts as stuck: a dead end is mostly caused by pieces of the rows above,
            // which backing up one piece at a time reaches only after trying every combination of
            // the pieces in between.
            int stallRegionChecks = 2 * TPacker.PeriodCells;

            // Pieces a stuck search takes back at once (about two rows of them) before it goes on
            // with a fresh order at that level.
            int rollbackPieces = 2 * TPacker.PeriodCells / TPacker.PieceCells;

            grid.Fill(-1);

            using RentedArray<int> frontiersArray = new(maxPieces + 1);
            using RentedArray<int> positionsArray = new(maxPieces + 1);
            using RentedArray<int> ordersArray = new((maxPieces + 1) * orientationCount);
            Span<int> frontiers = frontiersArray;
            Span<int> positions = positionsArray;
            Span<int> orders = ordersArray;
            Span<int> target = stackalloc int[TPacker.PieceCells];

            int depth = 0;
            TPacker.PrepareSearchLevel(ref rng, grid, 0, depth, frontiers, positions, orders);

            int regionChecks = 0;
            int deepest = 0;
            int checksSinceDeeper = 0;

            while (true)
            {
                int frontier = frontiers[depth];
                if (frontier < 0)
                {
                    // No empty cell is left: the period is tiled.
                    return true;
                }

                if (regionChecks >= maxRegionChecks)
                {
                    return false;
                }

                if (checksSinceDeeper >= stallRegionChecks)
                {
                    int rollbackDepth = Math.Max(0, depth - rollbackPieces);
                    while (depth > rollbackDepth)
                    {
                        --depth;
                        RemovePiece<TPacker>(grid, frontiers[depth], orders[(depth * orientationCount) + positions[depth] - 1], target);
                    }

                    // Every cell before this level's frontier is still covered, so the frontier
                    // is found again from it.
                    TPacker.PrepareSearchLevel(ref rng, grid, frontiers[depth], depth, frontiers, positions, orders);
                    deepest = depth;
                    checksSinceDeeper = 0;
                    continue;
                }

                Span<int> order = orders.Slice(depth * orientationCount, orientationCount);
                bool placed = false;

                while (positions[depth] < order.Length && !placed)
                {
                    int orientationIndex = order[positions[depth]++];
                    TPacker.ComputeTargetCells(frontier, orientationIndex, target);

                    bool fits = true;
                    for (int i = 0; i < target.Length && fits; i++)
                    {
                        fits = grid[target[i]] < 0;
                    }

                    if (!fits)
                    {
                        continue;
                    }

                    for (int i = 0; i < target.Length; i++)
                    {
                        grid[target[i]] = TPacker.CellCode(depth, orientationIndex, i);
                    }

                    ++regionChecks;
                    ++checksSinceDeeper;
                    if (TPacker.EmptyRegionsAreFillable(grid))
                    {
                        placed = true;
                    }
                    else
                    {
                        RemovePiece<TPacker>(grid, frontier, orientationIndex, target);
                    }
                }

                if (placed)
                {
                    ++depth;
                    if (depth > deepest)
                    {
                        deepest = depth;
                        checksSinceDeeper = 0;
                    }

                    TPacker.PrepareSearchLevel(ref rng, grid, frontier + 1, depth, frontiers, positions, orders);
                    continue;
                }

                // Every orientation failed here: take back the piece of the level before and go
                // on with that level's next orientation.
                --depth;
                if (depth < 0)
                {
                    return false;
                }

                RemovePiece<TPacker>(grid, frontiers[depth], orders[(depth * orientationCount) + positions[depth] - 1], target);
            }
        }

        private static void RemovePiece<TPacker>(Span<int> grid, int frontier, int orientationIndex, Span<int> target)
            where TPacker : IPacker
        {
            TPacker.ComputeTargetCells(frontier, orientationIndex, target);
            for (int i = 0; i < target.Length; i++)
            {
                grid[target[i]] = -1;
            }
        }
    }
}
