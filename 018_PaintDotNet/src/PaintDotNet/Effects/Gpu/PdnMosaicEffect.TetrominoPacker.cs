using System;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    private static partial class TetrominoPacker
    {
        /// <summary>
        /// Placements one search may test against EmptyRegionsAreFillable (eight times the pieces
        /// of a tiling) before it gives up, so that Pack's next attempt draws a fresh order (and
        /// after its last attempt falls back to its lattice).
        /// </summary>
        private const int MaxRegionChecks = 8 * PeriodCells * PeriodCells / TetrominoForm.CellCount;

        /// <summary>
        /// Placements tested without the search getting deeper than it has been, after which the
        /// search counts as stuck: a dead end is mostly caused by pieces of the rows above, which
        /// backing up one piece at a time reaches only after trying every combination of the
        /// pieces in between.
        /// </summary>
        private const int StallRegionChecks = 2 * PeriodCells;

        /// <summary>
        /// Pieces a stuck search takes back at once (about two rows of them) before it goes on
        /// with a fresh order at that level.
        /// </summary>
        private const int RollbackPieces = 2 * PeriodCells / TetrominoForm.CellCount;

        /// <summary>
        /// One depth-first search for a tiling of the period: each level covers the first empty
        /// cell (in row-major order) with a piece of one of the orientations, tried in the order
        /// that PrepareSearchLevel shuffled for that level, and backs up to the level before when
        /// none fits. Cells hold -1 while empty, else piece index * 128 + orientation * 4 + the
        /// cell's number within the form (the code CollectPieces reads).
        /// </summary>
        private static bool TryPack(ref Pcg32Random rng, Span<int> grid)
        {
            const int CellCount = PeriodCells * PeriodCells;
            const int MaxPieces = CellCount / TetrominoForm.CellCount;

            grid.Fill(-1);

            using RentedArray<int> frontiersArray = new(MaxPieces + 1);
            using RentedArray<int> positionsArray = new(MaxPieces + 1);
            using RentedArray<int> ordersArray = new((MaxPieces + 1) * orientations.Length);
            Span<int> frontiers = frontiersArray;
            Span<int> positions = positionsArray;
            Span<int> orders = ordersArray;
            Span<int> target = stackalloc int[TetrominoForm.CellCount];

            int depth = 0;
            PrepareSearchLevel(ref rng, grid, 0, depth, frontiers, positions, orders);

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

                if (regionChecks >= MaxRegionChecks)
                {
                    return false;
                }

                if (checksSinceDeeper >= StallRegionChecks)
                {
                    int rollbackDepth = Math.Max(0, depth - RollbackPieces);
                    while (depth > rollbackDepth)
                    {
                        --depth;
                        RemovePiece(grid, frontiers[depth], orders[(depth * orientations.Length) + positions[depth] - 1], target);
                    }

                    // Every cell before this level's frontier is still covered, so the frontier
                    // is found again from it.
                    PrepareSearchLevel(ref rng, grid, frontiers[depth], depth, frontiers, positions, orders);
                    deepest = depth;
                    checksSinceDeeper = 0;
                    continue;
                }

                Span<int> order = orders.Slice(depth * orientations.Length, orientations.Length);
                bool placed = false;

                while (positions[depth] < order.Length && !placed)
                {
                    int orientationIndex = order[positions[depth]++];
                    ComputeTargetCells(frontier, orientationIndex, target);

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
                        grid[target[i]] = (depth * 128) + (orientationIndex * TetrominoForm.CellCount) + i;
                    }

                    ++regionChecks;
                    ++checksSinceDeeper;
                    if (EmptyRegionsAreFillable(grid))
                    {
                        placed = true;
                    }
                    else
                    {
                        RemovePiece(grid, frontier, orientationIndex, target);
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

                    PrepareSearchLevel(ref rng, grid, frontier + 1, depth, frontiers, positions, orders);
                    continue;
                }

                // Every orientation failed here: take back the piece of the level before and go
                // on with that level's next orientation.
                --depth;
                if (depth < 0)
                {
                    return false;
                }

                RemovePiece(grid, frontiers[depth], orders[(depth * orientations.Length) + positions[depth] - 1], target);
            }
        }

        private static void RemovePiece(Span<int> grid, int frontier, int orientationIndex, Span<int> target)
        {
            ComputeTargetCells(frontier, orientationIndex, target);
            for (int i = 0; i < target.Length; i++)
            {
                grid[target[i]] = -1;
            }
        }
    }
}
