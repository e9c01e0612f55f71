/*
 * Helpers for a search that tiles a PeriodCells by PeriodCells grid with pentominoes, keeping
 * per-depth state in caller-owned spans. Grid cells are negative when empty and hold a packed
 * piece index and orientation otherwise. PrepareSearchLevel picks the next empty cell and shuffles
 * the orientations to try there, ProjectPieceCells maps an orientation at that cell to five grid
 * indices, and EmptyRegionsAreFillable rejects states with empty regions that cannot be covered.
 * CollectPieces turns a filled grid into parallel base-cell and orientation lists, and
 * PackFallback fills those lists with straight pieces instead.
 */
using CommunityToolkit.HighPerformance.Helpers;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu;
public sealed partial class PdnMosaicEffect
{
    private static partial class PentominoPacker
    {
        /// <summary>
        /// Five cell offsets of one pentomino orientation, stored inline: cell is the element
        /// storage of the InlineArray and is indexed as form[0] to form[4], with X as the column
        /// offset and Y as the row offset.
        /// </summary>
        [InlineArray(5)]
        private struct PentominoForm
        {
            public const int CellCount = 5;

            // ReSharper disable once UnusedField.Compiler
            private Point2Int32 cell;
        }

        /// <summary>
        /// Every orientation a piece may take, built once; orders, pieceOrientations and packed
        /// grid cells all refer to orientations by their index in this array.
        /// </summary>
        private static readonly PentominoForm[] orientations = CreateOrientations();

        /// <summary>
        /// Flood-fills each empty region and fails as soon as one region's size is not divisible by
        /// five, since such a region can never be covered by whole pentominoes.
        /// </summary>
        private static bool EmptyRegionsAreFillable(ReadOnlySpan<int> grid)
        {
            using RentedArray<bool> visitedBuffer = new(PeriodCells * PeriodCells, true);
            Span<bool> visited = visitedBuffer;
            using PooledNativeList<int> regionCells = PooledNativeList<int>.Get();
            Span<int> neighborIndices = stackalloc int[4];

            for (int start = 0; start < PeriodCells * PeriodCells; start++)
            {
                if (grid[start] >= 0 || visited[start])
                {
                    continue;
                }

                // regionCells acts as a stack. Cells are marked visited when pushed, so none is
                // pushed twice, and regionSize counts the pops.
                regionCells.Add(start);
                visited[start] = true;
                int regionSize = 0;

                while (regionCells.Count > 0)
                {
                    int cellIndex = regionCells[regionCells.Count - 1];
                    regionCells.Count -= 1;
                    ++regionSize;
                    // The four neighbors differ by one in either coordinate, with each coordinate
                    // passed through Wrap.
                    int row = cellIndex % PeriodCells;
                    int column = cellIndex / PeriodCells;
                    neighborIndices[0] = column * PeriodCells + Wrap(row - 1);
                    neighborIndices[1] = column * PeriodCells + Wrap(row + 1);
                    neighborIndices[2] = Wrap(column - 1) * PeriodCells + row;
                    neighborIndices[3] = Wrap(column + 1) * PeriodCells + row;

                    Span<int> neighbors = neighborIndices;
                    for (int i = 0; i < neighbors.Length; i++)
                    {
                        int neighborIndex = neighbors[i];
                        if (grid[neighborIndex] >= 0 || visited[neighborIndex])
                        {
                            continue;
                        }

                        visited[neighborIndex] = true;
                        regionCells.Add(neighborIndex);
                    }
                }

                // A region of 7 cells fails here; one of 10 passes.
                if (regionSize % PentominoForm.CellCount != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the piece list from a filled grid. A cell whose low three bits are zero is its
        /// piece's base cell, bits 3 to 8 give the orientation and the higher bits the piece index;
        /// for example, 1592 = 3·512 + 7·8 is piece 3's base in orientation 7, while an empty -1
        /// cell gives 511 and is skipped.
        /// </summary>
        private static void CollectPieces(
            ReadOnlySpan<int> grid,
            PooledNativeList<int> pieceBaseCells,
            PooledNativeList<int> pieceOrientations)
        {
            for (int index = 0; index < PeriodCells * PeriodCells; index++)
            {
                int packedCell = grid[index];
                if ((packedCell & 0x1FF) % 8 != 0)
                {
                    continue;
                }

                int orientationIndex = (packedCell & 0x1FF) / 8;
                int pieceIndex = packedCell / 512;
                // The lists grow with zero placeholders so pieces may be met in any order; a piece
                // index with no base cell keeps base 0 and orientation 0.
                while (pieceBaseCells.Count <= pieceIndex)
                {
                    pieceBaseCells.Add(0);
                    pieceOrientations.Add(0);
                }

                pieceBaseCells[pieceIndex] = index;
                pieceOrientations[pieceIndex] = orientationIndex;
            }
        }

        /// <summary>
        /// Covers each row with horizontal straight pentominoes at columns 0, 5, 10 and so on; a
        /// row is covered exactly only when PeriodCells is a multiple of 5.
        /// </summary>
        private static void PackFallback(
            PooledNativeList<int> pieceBaseCells,
            PooledNativeList<int> pieceOrientations)
        {
            int iOrientation = FindIOrientation();
            for (int row = 0; row < PeriodCells; ++row)
            {
                for (int column = 0; column < PeriodCells; column += PentominoForm.CellCount)
                {
                    pieceBaseCells.Add(row * PeriodCells + column);
                    pieceOrientations.Add(iOrientation);
                }
            }

            // Finds the orientation whose cells run from (0,0) to (4,0); orientation 0 is used if
            // none matches.
            static int FindIOrientation()
            {
                for (int index = 0; index < orientations.Length; ++index)
                {
                    PentominoForm form = orientations[index];
                    if (form[0] == new Point2Int32(0, 0) &&
                        form[1] == new Point2Int32(1, 0) &&
                        form[2] == new Point2Int32(2, 0) &&
                        form[3] == new Point2Int32(3, 0) &&
                        form[4] == new Point2Int32(4, 0))
                    {
                        return index;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Sets up the search level at depth. frontiers[depth] gets the first empty cell at or
        /// after hint, or -1 when none is left, positions[depth] is reset to 0, and the level's
        /// slice of orders receives a random permutation of all orientation indices.
        /// </summary>
        internal static void PrepareSearchLevel(
            ref Pcg32Random rng,
            ReadOnlySpan<int> grid,
            int hint,
            int depth,
            Span<int> frontiers,
            Span<int> positions,
            Span<int> orders)
        {
            int frontier = -1;
            for (int index = hint; index < PeriodCells * PeriodCells; ++index)
            {
                if (grid[index] < 0)
                {
                    frontier = index;
                    break;
                }
            }

            frontiers[depth] = frontier;
            positions[depth] = 0;
            if (frontier < 0)
            {
                return;
            }

            // orders holds one block of orientations.Length entries per depth, so levels never
            // overwrite each other.
            Span<int> order = orders.Slice(depth * orientations.Length, orientations.Length);
            for (int i = 0; i < order.Length; ++i)
            {
                order[i] = i;
            }

            // Fisher-Yates shuffle.
            for (int i = order.Length - 1; i > 0; --i)
            {
                // rng.Next(i + 1) picks the swap partner from 0 to i.
                int swapIndex = (int)rng.Next((uint)i + 1);
                (order[i], order[swapIndex]) = (order[swapIndex], order[i]);
            }
        }
        
        /// <summary>
        /// Writes into target the five grid indices an orientation covers when its offsets are
        /// added to the frontier cell; target needs room for five entries, and frontier is split
        /// with row = index / PeriodCells.
        /// </summary>
        internal static void ProjectPieceCells(int frontier, int orientationIndex, Span<int> target)
        {
            int column = frontier % PeriodCells;
            int row = frontier / PeriodCells;
            PentominoForm orientation = orientations[orientationIndex];

            for (int i = 0; i < PentominoForm.CellCount; ++i)
            {
                target[i] =
                    Wrap(row + orientation[i].Y) * PeriodCells +
                    Wrap(column + orientation[i].X);
            }
        }
    }
}
