/*
 * Sets up the rectangle mapping for a mosaic pixel shader and builds a repeating 60×60 cell tile
 * of pentominoes for it. The transform widens every rectangle by one fixed sample reach, so
 * mapping input to output and output to input give the same widened rectangle. Pack makes up to 20
 * seeded random packings and uses a fixed packing if all of them fail. It then writes one entry
 * per cell that points back to the piece's anchor and toward its most central cell.
 */
using System;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
    {
        private sealed class MosaicPenroseShaderTransform(in MosaicPenroseShader shader)
            : RefTrackedObject, IPixelShaderTransformImpl
        {
            // How far an output pixel may sample from: the reach of a tile plus the sample jitter,
            // with two pixels of slack for rounding.
            private readonly int maxSampleOffset = (int)Math.Ceiling(
                shader.constants.tileSize * 0.8090169943749475 + shader.constants.jitterAmount) + 2;

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // Only a single input is supported; any other count throws.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

                this.MapInvalidRect(0, inputRects[0], out outputRect);
                // No part of the output is ever reported as opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                // The inflation is symmetric, so the input region a given output needs is found
                // with the same mapping.
                this.MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Inflating in 64 bits keeps rectangles near the Int32 limits from overflowing.
                // For example, tileSize 10 and jitter 2 give ceil(8.09 + 2) + 2 = 13 pixels on
                // each side.
                RectInt64 rLarge = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
                // Clipping to the logically infinite bounds keeps the result inside what the
                // narrowing cast back to RectInt32 can hold.
                invalidOutputRect = (RectInt32)RectInt64.Intersect(rLarge, RectInt32.LogicallyInfinite);
            }
        }

        // Packs pentominoes into a 60×60 cell tile that repeats across the plane; pieces wrap across its edges.
        private static partial class PentominoPacker
        {
            public const int PeriodCells = 60;

            public const float MaxSampleCells = 2.5f;

            /// <summary>
            /// Sorts the five cells by row, then by column, and shifts them so the first cell sits
            /// at (0,0). After this, two translated copies of one shape compare equal cell by cell.
            /// </summary>
            private static PentominoForm Normalize(PentominoForm cells)
            {
                Span<Point2Int32> span = cells;
                span.Sort((a, b) =>
                {
                    if (a.Y == b.Y)
                    {
                        return a.X.CompareTo(b.X);
                    }

                    return a.Y.CompareTo(b.Y);
                });

                Point2Int32 root = span[0];

                for (int i = 0; i < 5; i++)
                {
                    span[i] = new Point2Int32(span[i].X - root.X, span[i].Y - root.Y);
                }

                return cells;
            }

            /// <summary>
            /// This linear search only finds a match when both forms are normalized, because
            /// AreSameForm compares cells by position in the list.
            /// </summary>
            private static bool ContainsForm(PooledNativeList<PentominoForm> forms, PentominoForm candidate)
            {
                for (int i = 0; i < forms.Count; i++)
                {
                    if (AreSameForm(forms[i], candidate))
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Two lists with the same cells in a different order count as different forms.
            /// </summary>
            private static bool AreSameForm(PentominoForm a, PentominoForm b)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (a[i] != b[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            // Each cell's entry holds the offset back to its piece's first cell and the step to the piece's
            // most central cell.
            public static RentedArray<Vector4Float> Pack(uint seed)
            {
                // This array is returned without being disposed, so the caller takes ownership of
                // it.
                RentedArray<Vector4Float> pack = new(PeriodCells * PeriodCells);

                using RentedArray<int> raw = new(PeriodCells * PeriodCells);
                Span<int> board = raw;
                // The generator is passed by ref, so each retry continues the same sequence and
                // one seed always gives the same packing.
                Pcg32Random random = new(seed);

                bool packed = false;

                // Stops at the first packing that succeeds.
                for (int attempt = 0; attempt < 20 && !packed; attempt++)
                {
                    packed = TryPack(ref random, board);
                }

                using PooledNativeList<int> cells = PooledNativeList<int>.Get();
                using PooledNativeList<int> shapes = PooledNativeList<int>.Get();

                // Each entry of cells is a row-major anchor cell index, and the matching entry of
                // shapes is an index into orientations.
                if (packed)
                {
                    CollectPieces(board, cells, shapes);
                }
                else
                {
                    PackFallback(cells, shapes);
                }

                for (int i = 0; i < cells.Count; i++)
                {
                    int cell = cells[i];
                    // For example, cell 125 gives column 5 and row 2.
                    int column = cell % PeriodCells;
                    int row = cell / PeriodCells;

                    PentominoForm form = orientations[shapes[i]];

                    // The piece's center, the average of its five cells' centers.
                    double centerX = 0;
                    double centerY = 0;

                    for (int j = 0; j < 5; j++)
                    {
                        // The coordinates are left unwrapped here, so a piece that crosses the
                        // tile edge still gets one coherent center.
                        centerX += (column + form[j].X + 0.5);
                        centerY += (row + form[j].Y + 0.5);
                    }

                    centerX *= 1.0 / 5;
                    centerY *= 1.0 / 5;

                    // The cell nearest that center.
                    int nearest = 0;
                    double nearestDistance = double.MaxValue;

                    for (int j = 0; j < 5; j++)
                    {
                        double offsetX = (column + form[j].X + 0.5) - centerX;
                        double offsetY = (row + form[j].Y + 0.5) - centerY;
                        double distance = offsetX * offsetX + offsetY * offsetY;

                        // The strict comparison means a tie keeps the earliest cell. For a
                        // horizontal bar at (0,0)..(4,0), the center is (2.5, 0.5) and j = 2 is
                        // chosen.
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            nearest = j;
                        }
                    }

                    for (int j = 0; j < 5; j++)
                    {
                        int u = Wrap(column + form[j].X);
                        int v = Wrap(row + form[j].Y);

                        // For the bar's cell j = 4, this gives offset (-4,0) and step (-2,0).
                        float offsetU = -form[j].X;
                        float offsetV = -form[j].Y;

                        float stepU = form[nearest].X - form[j].X;
                        float stepV = form[nearest].Y - form[j].Y;

                        pack[v * PeriodCells + u] = new Vector4Float(
                            offsetU,
                            offsetV,
                            stepU,
                            stepV);
                    }
                }

                return pack;
            }

            /// <summary>
            /// The C# remainder keeps the sign of the dividend, so -1 % 60 is -1; adding the period
            /// turns it into 59.
            /// </summary>
            private static int Wrap(int cell)
            {
                int wrapped = cell % PeriodCells;

                if (wrapped < 0)
                {
                    wrapped += PeriodCells;
                }

                return wrapped;
            }
        }
    }
}
