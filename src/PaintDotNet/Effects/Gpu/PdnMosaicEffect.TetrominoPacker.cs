/*
 * Fits the tetromino tiling into the generic depth-first search in PolyominoSearch. TryPack passes
 * the stateless Search struct as a type argument, and the search calls its static members for the
 * period size, piece size, orientation count, cell codes and per-level helpers, each forwarding to
 * TetrominoPacker. The caller's random generator and grid pass through by reference.
 */
using System;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    private static partial class TetrominoPacker
    {
        /// <summary>
        /// One depth-first search for a tiling of the period (PolyominoSearch.TryPack). Cells hold
        /// -1 while empty, else piece index * 128 + orientation * 4 + the cell's number within the
        /// form (the code CollectPieces reads).
        /// </summary>
        private static bool TryPack(ref Pcg32Random rng, Span<int> grid)
        {
            return PolyominoSearch.TryPack<Search>(ref rng, grid);
        }

        private readonly struct Search : PolyominoSearch.IPacker
        {
            public static int PeriodCells => TetrominoPacker.PeriodCells;

            public static int PieceCells => TetrominoForm.CellCount;

            public static int OrientationCount => orientations.Length;

            public static int CellCode(int pieceIndex, int orientationIndex, int cell)
            {
                // Example with a tetromino's four cells: piece 2, orientation 5, cell 3 gives 256
                // + 20 + 3 = 279; pieces get separate code ranges only while OrientationCount ×
                // PieceCells is at most 128.
                return (pieceIndex * 128) + (orientationIndex * TetrominoForm.CellCount) + cell;
            }

            public static void PrepareSearchLevel(ref Pcg32Random rng, ReadOnlySpan<int> grid, int hint, int depth, Span<int> frontiers, Span<int> positions, Span<int> orders)
            {
                TetrominoPacker.PrepareSearchLevel(ref rng, grid, hint, depth, frontiers, positions, orders);
            }

            public static void ComputeTargetCells(int frontier, int orientationIndex, Span<int> target)
            {
                TetrominoPacker.ComputeTargetCells(frontier, orientationIndex, target);
            }

            public static bool EmptyRegionsAreFillable(ReadOnlySpan<int> grid)
            {
                return TetrominoPacker.EmptyRegionsAreFillable(grid);
            }
        }
    }
}
