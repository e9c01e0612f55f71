using System;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    private static partial class TetrominoPacker
    {
        /// <summary>
        /// Placements one search may try before it gives up, so that a search stuck deep in
        /// backtracking ends and Pack draws a fresh order (or falls back to its lattice).
        /// </summary>
        private const int MaxSearchSteps = 16 * PeriodCells * PeriodCells;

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

            for (int steps = 0; steps < MaxSearchSteps; steps++)
            {
                int frontier = frontiers[depth];
                if (frontier < 0)
                {
                    // No empty cell is left: the period is tiled.
                    return true;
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

                    if (EmptyRegionsAreFillable(grid))
                    {
                        placed = true;
                    }
                    else
                    {
                        for (int i = 0; i < target.Length; i++)
                        {
                            grid[target[i]] = -1;
                        }
                    }
                }

                if (placed)
                {
                    ++depth;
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

                int previousOrientation = orders[(depth * orientations.Length) + positions[depth] - 1];
                ComputeTargetCells(frontiers[depth], previousOrientation, target);
                for (int i = 0; i < target.Length; i++)
                {
                    grid[target[i]] = -1;
                }
            }

            return false;
        }
    }
}
