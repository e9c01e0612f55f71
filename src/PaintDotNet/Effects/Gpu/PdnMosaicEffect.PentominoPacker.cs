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
        /// One depth-first search for a tiling of the period (PolyominoSearch.TryPack). Cells hold
        /// -1 while empty, else piece index * 512 + orientation * 8 + the cell's number within the
        /// form (the code CollectPieces reads).
        /// </summary>
        private static bool TryPack(ref Pcg32Random rng, Span<int> grid)
        {
            return PolyominoSearch.TryPack<Search>(ref rng, grid);
        }

        private readonly struct Search : PolyominoSearch.IPacker
        {
            public static int PeriodCells => PentominoPacker.PeriodCells;

            public static int PieceCells => PentominoForm.CellCount;

            public static int OrientationCount => orientations.Length;

            public static int CellCode(int pieceIndex, int orientationIndex, int cell)
            {
                return (pieceIndex * 512) + (orientationIndex * 8) + cell;
            }

            public static void PrepareSearchLevel(ref Pcg32Random rng, ReadOnlySpan<int> grid, int hint, int depth, Span<int> frontiers, Span<int> positions, Span<int> orders)
            {
                PentominoPacker.PrepareSearchLevel(ref rng, grid, hint, depth, frontiers, positions, orders);
            }

            public static void ComputeTargetCells(int frontier, int orientationIndex, Span<int> target)
            {
                ProjectPieceCells(frontier, orientationIndex, target);
            }

            public static bool EmptyRegionsAreFillable(ReadOnlySpan<int> grid)
            {
                return PentominoPacker.EmptyRegionsAreFillable(grid);
            }
        }
    }
}
