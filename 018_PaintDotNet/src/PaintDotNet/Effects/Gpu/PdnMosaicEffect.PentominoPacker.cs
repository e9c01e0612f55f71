using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    private static partial class PentominoPacker
    {
        /// <summary>
        /// Every fixed form of the twelve pentominoes: each shape turned through its four
        /// rotations, and its mirror image too, the duplicates dropped after normalising. That
        /// gives 63 forms (X has 1, I 2, T, U, V, W and Z 4 each, F, L, N, P and Y 8 each), which
        /// the 8-per-form code of the packed cells (six bits of orientation) holds.
        /// </summary>
        private static PentominoForm[] CreateOrientations()
        {
            ReadOnlySpan<Point2Int32> shapes =
            [
                new(1, 0), new(2, 0), new(0, 1), new(1, 1), new(1, 2), // F
                new(0, 0), new(1, 0), new(2, 0), new(3, 0), new(4, 0), // I
                new(0, 0), new(0, 1), new(0, 2), new(0, 3), new(1, 3), // L
                new(1, 0), new(1, 1), new(0, 2), new(1, 2), new(0, 3), // N
                new(0, 0), new(1, 0), new(0, 1), new(1, 1), new(0, 2), // P
                new(0, 0), new(1, 0), new(2, 0), new(1, 1), new(1, 2), // T
                new(0, 0), new(2, 0), new(0, 1), new(1, 1), new(2, 1), // U
                new(0, 0), new(0, 1), new(0, 2), new(1, 2), new(2, 2), // V
                new(0, 0), new(0, 1), new(1, 1), new(1, 2), new(2, 2), // W
                new(1, 0), new(0, 1), new(1, 1), new(2, 1), new(1, 2), // X
                new(1, 0), new(0, 1), new(1, 1), new(1, 2), new(1, 3), // Y
                new(0, 0), new(1, 0), new(1, 1), new(1, 2), new(2, 2)  // Z
            ];

            using PooledNativeList<PentominoForm> forms = PooledNativeList<PentominoForm>.Get();

            for (int shapeIndex = 0; shapeIndex < shapes.Length; shapeIndex += PentominoForm.CellCount)
            {
                ReadOnlySpan<Point2Int32> source = shapes.Slice(shapeIndex, PentominoForm.CellCount);

                // Mirror 0 is the shape as listed, mirror 1 its reflection (x, y) to (-x, y).
                for (int mirror = 0; mirror < 2; mirror++)
                {
                    PentominoForm candidate = default;

                    for (int cell = 0; cell < PentominoForm.CellCount; cell++)
                    {
                        candidate[cell] = mirror == 0
                            ? source[cell]
                            : new Point2Int32(-source[cell].X, source[cell].Y);
                    }

                    // A 90 degree turn maps (x, y) to (-y, x).
                    for (int rotation = 0; rotation < 4; rotation++)
                    {
                        PentominoForm normalized = Normalize(candidate);

                        if (!ContainsForm(forms, normalized))
                        {
                            forms.Add(normalized);
                        }

                        PentominoForm rotated = default;

                        for (int cell = 0; cell < PentominoForm.CellCount; cell++)
                        {
                            rotated[cell] = new Point2Int32(-candidate[cell].Y, candidate[cell].X);
                        }

                        candidate = rotated;
                    }
                }
            }

            return forms.ToArray();
        }

        /// <summary>
        /// Placements one search may test against EmptyRegionsAreFillable (eight times the pieces
        /// of a tiling) before it gives up, so that Pack's next attempt draws a fresh order (and
        /// after its last attempt falls back to its lattice).
        /// </summary>
        private const int MaxRegionChecks = 8 * PeriodCells * PeriodCells / PentominoForm.CellCount;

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
        private const int RollbackPieces = 2 * PeriodCells / PentominoForm.CellCount;

        /// <summary>
        /// One depth-first search for a tiling of the period: each level covers the first empty
        /// cell (in row-major order) with a piece of one of the orientations, tried in the order
        /// that PrepareSearchLevel shuffled for that level, and backs up to the level before when
        /// none fits. Cells hold -1 while empty, else piece index * 512 + orientation * 8 + the
        /// cell's number within the form (the code CollectPieces reads).
        /// </summary>
        private static bool TryPack(ref Pcg32Random rng, Span<int> grid)
        {
            const int CellCount = PeriodCells * PeriodCells;
            const int MaxPieces = CellCount / PentominoForm.CellCount;

            grid.Fill(-1);

            using RentedArray<int> frontiersArray = new(MaxPieces + 1);
            using RentedArray<int> positionsArray = new(MaxPieces + 1);
            using RentedArray<int> ordersArray = new((MaxPieces + 1) * orientations.Length);
            Span<int> frontiers = frontiersArray;
            Span<int> positions = positionsArray;
            Span<int> orders = ordersArray;
            Span<int> target = stackalloc int[PentominoForm.CellCount];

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
                    ProjectPieceCells(frontier, orientationIndex, target);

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
                        grid[target[i]] = (depth * 512) + (orientationIndex * 8) + i;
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
            ProjectPieceCells(frontier, orientationIndex, target);
            for (int i = 0; i < target.Length; i++)
            {
                grid[target[i]] = -1;
            }
        }
    }
}
