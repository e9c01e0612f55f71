/*
 * Builds the data and the pixel shader for two mosaic tilings: a repeating tetromino tiling
 * computed on the CPU and an equilateral-triangle tiling evaluated per pixel on the GPU. The
 * packer first derives every distinct normalized rotation of seven tetromino shapes. Pack then
 * seeds one random generator and makes up to twenty search attempts over a square grid whose edges
 * wrap; if none succeeds, it lays out square O pieces on a lattice instead. Each placed cell gets
 * a Vector4 holding its offsets to its piece's base cell and to its color-anchor cell. The
 * triangle shader colors each pixel from a jittered sample near its triangle's centroid, then
 * blends in neighbor colors, bevel and grout.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.PropertySystem;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
{
    private static partial class TetrominoPacker
    {
        /// <summary>
        /// Fixed inline buffer of four cell coordinates; it can be indexed as form[i] and viewed as
        /// a Span, so whole forms are copied by value.
        /// </summary>
        [InlineArray(4)]
        private struct TetrominoForm
        {
            /// <summary>
            /// Must equal the InlineArray length above, since every loop over a form's cells is
            /// bounded by it.
            /// </summary>
            public const int CellCount = 4;

            private Point2Int32 cell;
        }

        /// <summary>
        /// The position of a form in this array is the orientation index stored in the search grid
        /// and in pieceOrientations.
        /// </summary>
        private static readonly TetrominoForm[] orientations = CreateOrientations();

        private static TetrominoForm[] CreateOrientations()
        {
            ReadOnlySpan<Point2Int32> shapes =
            [
                new(0, 0), new(1, 0), new(2, 0), new(3, 0), // I
                new(0, 0), new(1, 0), new(0, 1), new(1, 1), // O
                new(0, 0), new(1, 0), new(2, 0), new(1, 1), // T
                new(1, 0), new(2, 0), new(0, 1), new(1, 1), // S
                new(0, 0), new(1, 0), new(1, 1), new(2, 1), // Z
                new(0, 0), new(0, 1), new(0, 2), new(1, 2), // J
                new(1, 0), new(1, 1), new(1, 2), new(0, 2)  // L
            ];

            using PooledNativeList<TetrominoForm> orientations = PooledNativeList<TetrominoForm>.Get();

            // Add every distinct rotation of each shape.
            for (int shapeIndex = 0; shapeIndex < shapes.Length; shapeIndex += TetrominoForm.CellCount)
            {
                ReadOnlySpan<Point2Int32> source = shapes.Slice(shapeIndex, TetrominoForm.CellCount);
                TetrominoForm candidate = default;

                for (int cell = 0; cell < TetrominoForm.CellCount; cell++)
                {
                    candidate[cell] = source[cell];
                }

                // Rotates the un-normalized candidate, because normalization only changes
                // translation and cell order, which the next Normalize call redoes anyway.
                for (int rotation = 0; rotation < 4; rotation++)
                {
                    TetrominoForm normalized = Normalize(candidate);

                    if (!ContainsForm(orientations, normalized))
                    {
                        orientations.Add(normalized);
                    }

                    TetrominoForm rotated = default;

                    for (int cell = 0; cell < TetrominoForm.CellCount; cell++)
                    {
                        rotated[cell] = new Point2Int32(-candidate[cell].Y, candidate[cell].X);
                    }

                    candidate = rotated;
                }
            }

            return orientations.ToArray();
        }

        private static TetrominoForm Normalize(TetrominoForm cells)
        {
            Span<Point2Int32> span = cells;
            // Sorts in row-major order (Y first, then X), so the first cell becomes the topmost,
            // leftmost cell of the shape.
            span.Sort((a, b) =>
            {
                if (a.Y == b.Y)
                {
                    return a.X.CompareTo(b.X);
                }

                return a.Y.CompareTo(b.Y);
            });

            // After this shift the first cell is (0, 0) and every other cell lies in the same row
            // to its right or in a later row. Placing a form with cell 0 on the first empty
            // row-major cell therefore never reaches back into earlier rows, apart from wrapping.
            Point2Int32 origin = span[0];

            for (int i = 0; i < TetrominoForm.CellCount; i++)
            {
                span[i] = new Point2Int32(span[i].X - origin.X, span[i].Y - origin.Y);
            }

            return cells;
        }

        /// <summary>
        /// Linear scan; the list holds at most a few dozen forms, and it is only used while
        /// building the static table.
        /// </summary>
        private static bool ContainsForm(
            PooledNativeList<TetrominoForm> forms,
            TetrominoForm candidate)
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
        /// Relies on both forms being normalized, because it compares cells position by position
        /// rather than as sets.
        /// </summary>
        private static bool AreSameForm(TetrominoForm a, TetrominoForm b)
        {
            for (int i = 0; i < TetrominoForm.CellCount; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a rented array with one entry per cell of the period. The caller owns it and
        /// must dispose it.
        /// </summary>
        public static RentedArray<Vector4Float> Pack(uint seed)
        {
            RentedArray<Vector4Float> result = new(PeriodCells * PeriodCells);
            using RentedArray<int> grid = new(PeriodCells * PeriodCells);
            Span<int> occupied = grid;
            // Passed by ref into every attempt, so each retry continues the same random stream. A
            // given seed therefore reproduces the same sequence of attempts and the same result.
            Pcg32Random rng = new(seed);
            bool packed = false;

            // Try a few deterministic searches before using the fallback lattice.
            for (int attempt = 0; attempt < 20 && !packed; attempt++)
            {
                packed = TryPack(ref rng, occupied);
            }

            using PooledNativeList<int> pieceBaseCells = PooledNativeList<int>.Get();
            using PooledNativeList<int> pieceOrientations = PooledNativeList<int>.Get();

            if (packed)
            {
                // A successful search leaves the encoded piece and orientation values in occupied,
                // which CollectPieces decodes.
                CollectPieces(occupied, pieceBaseCells, pieceOrientations);
            }
            else
            {
                PackFallback(pieceBaseCells, pieceOrientations);
            }

            for (int pieceIndex = 0; pieceIndex < pieceBaseCells.Count; pieceIndex++)
            {
                int baseCell = pieceBaseCells[pieceIndex];
                // Base cells are row-major indices. For example, with a period of 8, index 19 is x
                // = 3, y = 2.
                int startX = baseCell % PeriodCells;
                int startY = baseCell / PeriodCells;
                TetrominoForm cells = orientations[pieceOrientations[pieceIndex]];
                double centroidX = 0.0;
                double centroidY = 0.0;

                for (int i = 0; i < TetrominoForm.CellCount; i++)
                {
                    // Uses unwrapped coordinates so a piece that crosses the wrap edge still gets
                    // a compact centroid.
                    centroidX += startX + cells[i].X + 0.5;
                    centroidY += startY + cells[i].Y + 0.5;
                }

                centroidX /= TetrominoForm.CellCount;
                centroidY /= TetrominoForm.CellCount;

                int anchorCellIndex = 0;
                double anchorDistance = double.MaxValue;

                // Pick the cell nearest the centroid as the tile that carries this piece's color.
                for (int i = 0; i < TetrominoForm.CellCount; i++)
                {
                    double dx = startX + cells[i].X + 0.5 - centroidX;
                    double dy = startY + cells[i].Y + 0.5 - centroidY;
                    double dist = (dx * dx) + (dy * dy);

                    if (dist < anchorDistance)
                    {
                        anchorDistance = dist;
                        anchorCellIndex = i;
                    }
                }

                // Store the selected anchor in every cell, plus its offset from each cell center.
                for (int i = 0; i < TetrominoForm.CellCount; i++)
                {
                    int cellX = Wrap(startX + cells[i].X);
                    int cellY = Wrap(startY + cells[i].Y);
                    // Cell i sits at base + form[i], so negating form[i] gives the step from this
                    // cell back to the piece's base cell.
                    float offsetX = -cells[i].X;
                    float offsetY = -cells[i].Y;
                    // Step from this cell to the anchor cell. Both offsets are in cell units and
                    // unwrapped, so a consumer adding them to a cell's position lands on the same
                    // piece even across the period edge.
                    float anchorX = cells[anchorCellIndex].X - cells[i].X;
                    float anchorY = cells[anchorCellIndex].Y - cells[i].Y;

                    // Writes at the wrapped position, since a piece near the right or bottom edge
                    // continues on the opposite side.
                    result[(cellY * PeriodCells) + cellX] =
                        new(offsetX, offsetY, anchorX, anchorY);
                }
            }

            return result;
        }

        /// <summary>
        /// C# % keeps the sign of the dividend, so negative inputs are shifted up. For example,
        /// with a period of 8, Wrap(-1) is 7 and Wrap(9) is 1.
        /// </summary>
        private static int Wrap(int cell)
        {
            int result = cell % PeriodCells;

            if (result < 0)
            {
                result += PeriodCells;
            }

            return result;
        }

        /// <summary>
        /// Sets up one level of the search. It records the first empty cell (negative value) at or
        /// after hint, resets that level's position counter, and writes a fresh random orientation
        /// order into that level's slice of orders.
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
            // A frontier of -1 marks that no empty cell remains from hint onward, which the caller
            // can treat as a full board.
            int frontier = -1;

            for (int i = hint; i < (PeriodCells * PeriodCells); i++)
            {
                if (grid[i] < 0)
                {
                    frontier = i;
                    break;
                }
            }

            frontiers[depth] = frontier;
            positions[depth] = 0;

            if (frontier < 0)
            {
                return;
            }

            // orders holds one permutation of all orientation indices per depth, stored back to
            // back with a stride of orientations.Length.
            Span<int> currentOrder = orders.Slice(depth * orientations.Length, orientations.Length);

            for (int i = 0; i < currentOrder.Length; i++)
            {
                currentOrder[i] = i;
            }

            // Shuffles in place from the end down, swapping each slot i with a slot chosen by
            // rng.Next(i + 1). The ref writes and the plain writes below end up as a single swap
            // of the two slots.
            for (int i = currentOrder.Length - 1; i > 0; i--)
            {
                int swapIndex = (int)rng.Next((uint)(i + 1));
                ref int a = ref currentOrder[i];
                ref int b = ref currentOrder[swapIndex];
                int temp = currentOrder[swapIndex];
                currentOrder[swapIndex] = currentOrder[i];
                b = currentOrder[i];
                a = temp;
            }
        }

        internal static void ComputeTargetCells(int frontier, int orientationIndex, Span<int> target)
        {
            int baseX = frontier % PeriodCells;
            int baseY = frontier / PeriodCells;
            TetrominoForm form = orientations[orientationIndex];

            for (int i = 0; i < TetrominoForm.CellCount; i++)
            {
                target[i] = (Wrap(baseY + form[i].Y) * PeriodCells) + Wrap(baseX + form[i].X);
            }
        }

        /// <summary>
        /// Flood-fills each connected group of empty cells on the wrapping grid, using four-way
        /// neighbors and the list as a stack. It rejects the board as soon as one group's size is
        /// not a multiple of four; it checks only the count, not the shape.
        /// </summary>
        private static bool EmptyRegionsAreFillable(ReadOnlySpan<int> grid)
        {
            using RentedArray<bool> seen = new(PeriodCells * PeriodCells, true);
            Span<bool> visited = seen;

            using PooledNativeList<int> unvisitedEmptyCells = PooledNativeList<int>.Get();

            Span<int> neighbors = stackalloc int[4];

            // A solved board must not contain empty holes that a tetromino cannot cover.
            for (int startIndex = 0; startIndex < (PeriodCells * PeriodCells); startIndex++)
            {
                if (grid[startIndex] >= 0 || visited[startIndex])
                {
                    continue;
                }

                unvisitedEmptyCells.Add(startIndex);
                visited[startIndex] = true;
                int connectedCellCount = 0;

                while (unvisitedEmptyCells.Count > 0)
                {
                    // Pops from the end of the list, which makes the fill depth-first without
                    // recursion.
                    int cell = unvisitedEmptyCells[^1];
                    unvisitedEmptyCells.Count--;
                    connectedCellCount++;

                    int x = cell % PeriodCells;
                    int y = cell / PeriodCells;
                    // Adding PeriodCells before the final modulo keeps x - 1 non-negative at the
                    // left edge, so x = 0 wraps to the last column. Rows wrap the same way.
                    neighbors[0] = (y * PeriodCells) + (((x - 1) % PeriodCells + PeriodCells) % PeriodCells);
                    neighbors[1] = (y * PeriodCells) + (((x + 1) % PeriodCells + PeriodCells) % PeriodCells);
                    neighbors[2] = (((y - 1 + PeriodCells) % PeriodCells) * PeriodCells) + x;
                    neighbors[3] = (((y + 1) % PeriodCells) * PeriodCells) + x;

                    foreach (int neighbor in neighbors)
                    {
                        if (grid[neighbor] < 0 && !visited[neighbor])
                        {
                            visited[neighbor] = true;
                            unvisitedEmptyCells.Add(neighbor);
                        }
                    }
                }

                // Masking with CellCount - 1 equals modulo 4 only because CellCount is a power of
                // two. For example, a group of 6 gives 6 & 3 = 2, so the board is rejected.
                if ((connectedCellCount & (TetrominoForm.CellCount - 1)) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        private static void CollectPieces(
            ReadOnlySpan<int> grid,
            PooledNativeList<int> pieceBaseCells,
            PooledNativeList<int> pieceOrientations)
        {
            // Anchor cells are encoded as piece index first, orientation second.
            for (int cell = 0; cell < (PeriodCells * PeriodCells); cell++)
            {
                int value = grid[cell];
                // The low seven bits hold orientation * 4 + the cell's index within its form, and
                // the bits above hold the piece index. Nineteen orientations need at most 75,
                // which fits in seven bits.
                int cellIndex = value & 127;

                if (cellIndex % TetrominoForm.CellCount != 0)
                {
                    continue;
                }

                // Only cell 0 of a form reaches this point, and it is the base cell that
                // ComputeTargetCells placed on the frontier. For example, value 404 decodes to
                // piece 3, orientation 5.
                int orientationIndex = cellIndex / TetrominoForm.CellCount;
                int pieceIndex = value / 128;

                // Pieces can be met in any scan order, so both lists are padded with zeros until
                // the index exists.
                while (pieceBaseCells.Count <= pieceIndex)
                {
                    pieceBaseCells.Add(0);
                    pieceOrientations.Add(0);
                }

                pieceBaseCells[pieceIndex] = cell;
                pieceOrientations[pieceIndex] = orientationIndex;
            }
        }

        /// <summary>
        /// Fallback layout that needs no search: one O piece per 2x2 block whose top-left corner
        /// has even coordinates.
        /// </summary>
        private static void PackFallback(
            PooledNativeList<int> pieceBaseCells,
            PooledNativeList<int> pieceOrientations)
        {
            // Matches the normalized O form, whose row-major cell order is (0,0), (1,0), (0,1),
            // (1,1).
            int FindOOrientation()
            {
                for (int i = 0; i < orientations.Length; i++)
                {
                    TetrominoForm o = orientations[i];
                    if (o[0] == new Point2Int32(0, 0)
                        && o[1] == new Point2Int32(1, 0)
                        && o[2] == new Point2Int32(0, 1)
                        && o[3] == new Point2Int32(1, 1))
                    {
                        return i;
                    }
                }

                // If missing, fallback to first (should always exist, but safe)
                return 0;
            }

            int oOrientation = FindOOrientation();

            // Cover the period with O pieces on an even lattice.
            for (int yCell = 0; yCell < PeriodCells; yCell += 2)
            {
                for (int xCell = 0; xCell < PeriodCells; xCell += 2)
                {
                    pieceBaseCells.Add((yCell * PeriodCells) + xCell);
                    pieceOrientations.Add(oOrientation);
                }
            }
        }
    }

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MosaicTriangleShader
        : IPixelShader<MosaicTriangleShader>
    {
        // The sample positions are normalized to one unit triangle edge of side 1.
        private const float halfSqrt3 = 0.8660254037844386f;
        private const float oneThird = 1.0f / 3.0f;
        private const float twoThirds = 2.0f / 3.0f;

        /// <summary>
        /// Per-draw parameters read by every helper below, including tile size and its reciprocal,
        /// lattice center, seed, jitter amounts, grout settings and color.
        /// </summary>
        public readonly ShaderConstants constants;

        /// <summary>
        /// Hands Direct2D the transform object that goes with this shader.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<MosaicTriangleShader>.CreateTransform(
            in MosaicTriangleShader shader)
        {
            return new MosaicTriangleShaderTransform(in shader);
        }

        /// <summary>
        /// Converts a pixel to skewed lattice coordinates where each unit rhombus splits into two
        /// equilateral triangles of side tileSize. v counts triangle rows of height tileSize *
        /// sqrt(3) / 2, and u removes the half-tile shift per row.
        /// </summary>
        private Float2 GetUV(Float2 pixel)
        {
            float height = constants.tileSize * halfSqrt3;
            Float2 relative = pixel - constants.center;
            float v = relative.Y / height;

            float u = (relative.X * constants.invTileSize) - (v * 0.5f);
            return new Float2(u, v);
        }

        /// <summary>
        /// Exact inverse of GetUV: x = (u + v / 2) * tileSize and y = v * height, both relative to
        /// the center.
        /// </summary>
        private Float2 FromUV(Float2 uv)
        {
            float height = constants.tileSize * halfSqrt3;
            Float2 relative = new Float2(
                (uv.X + (uv.Y * 0.5f)) * constants.tileSize,
                uv.Y * height);
            return relative + constants.center;
        }

        /// <summary>
        /// half 0 is the lower triangle of the rhombus, with centroid (1/3, 1/3) in uv; half 1 is
        /// the upper triangle, with centroid (2/3, 2/3).
        /// </summary>
        private Float4 MakeTriangle(Float2 cell, float half)
        {
            float offset = half < 0.5f ? oneThird : twoThirds;
            Float2 center = FromUV(cell + new Float2(offset, offset));
            // XY is a unique triangle id (two ids per rhombus column) used as the random seed key,
            // and ZW is the triangle's centroid in pixels.
            return new Float4(cell.X * 2.0f + half, cell.Y, center.X, center.Y);
        }

        /// <summary>
        /// Every pixel of a triangle derives the same seed from the tile id, so all of them sample
        /// the same source pixel and share one lightness factor.
        /// </summary>
        public Float4 Execute()
        {
            Float2 scenePosition = D2D.GetScenePosition().XY;

            // Flooring makes all tile and edge tests use the pixel's integer corner rather than
            // its center.
            Float2 point = Hlsl.Floor(scenePosition);
            Float4 tile = GetTile(point);
            uint seed = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);

            // Draw centered per-tile random values for the sample position and lightness jitter.
            float hueSeed = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            // x * 2 - 1 rescales each draw from [0, 1) to [-1, 1), so jitter is centered on zero.
            float saturationSeed = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            float lightnessSeed = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;

            // The first two draws push the sample point away from the centroid by up to
            // jitterAmount pixels. Flooring and adding 0.5 land on a source pixel center, and
            // subtracting scenePosition turns that into the offset form SampleInputAtOffset
            // expects.
            Float2 sampleOffset =
                Hlsl.Floor(tile.ZW + (new Float2(hueSeed, saturationSeed) * constants.jitterAmount))
                + 0.5f
                - scenePosition;

            // Sample the tile's color and apply its lightness jitter.
            Float4 sampleColor = D2D.SampleInputAtOffset(0, sampleOffset);
            // For example, a seed of -0.5 with a lightnessJitter of 0.2 gives a scale of 0.9.
            float lightnessScale = 1.0f + (lightnessSeed * constants.lightnessJitter);
            Float3 baseColor = sampleColor.RGB * lightnessScale;
            float alpha = sampleColor.A;

            // Distance in pixels to the nearest edge of the current triangle.
            float edgeDistance = GetEdgeDistance(point);
            float groutMix = 0.0f;

            // groutMix is 1 close to the edge and falls to 0 once the distance passes groutOuter.
            if (constants.groutHalfWidth > 0)
            {
                groutMix = 1.0f - Hlsl.SmoothStep(
                    constants.groutInner,
                    constants.groutOuter,
                    edgeDistance);
            }

            if (edgeDistance < 0.5f)
            {
                Float4 neighbor = GetEdgeNeighborTile(point);
                Float4 neighborColor = GetTileFlatColor(neighbor, scenePosition);
                // edgeDistance is never negative, so edgeMix runs from 0.5 on the edge itself to 1
                // at half a pixel. Pixels on a shared edge become an even blend of both triangles,
                // which smooths the seam.
                float edgeMix = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);

                baseColor = Hlsl.Lerp(neighborColor.RGB, baseColor, edgeMix);
                alpha = Hlsl.Lerp(neighborColor.A, alpha, edgeMix);
            }

            Float3 shadedColor = baseColor * GetBevelModulation(point, edgeDistance);
            // The shaded result is capped at 1 per channel, or at the unshaded color when that
            // already exceeds 1. For example, a base of 1.2 shaded to 1.3 is cut back to 1.2, and
            // a base of 0.8 shaded to 1.1 is cut to 1.0.
            Float3 clipMax = Hlsl.Max(baseColor, new Float3(1.0f, 1.0f, 1.0f));
            // Grout replaces only color; alpha stays that of the tile.
            Float3 outputColor = Hlsl.Lerp(Hlsl.Min(shadedColor, clipMax), constants.groutColor, groutMix);
            return new Float4(outputColor, alpha);
        }

        private Float4 GetTile(Float2 point)
        {
            Float2 uv = GetUV(point);
            Float2 cell = Hlsl.Floor(uv);
            Float2 local = uv - cell;
            // Points with u + v below 1 lie in the lower triangle of their rhombus, and all others
            // lie in the upper one.
            float half = (local.X + local.Y) < 1.0f ? 0.0f : 1.0f;

            return MakeTriangle(cell, half);
        }

        /// <summary>
        /// In the lower triangle u, v and 1 - u - v are barycentric coordinates, and each equals
        /// the distance to the opposite edge divided by the altitude. Multiplying the smallest by
        /// the altitude gives the distance to the nearest edge in pixels. The upper triangle uses
        /// the mirrored terms.
        /// </summary>
        private float GetEdgeDistance(Float2 point)
        {
            Float2 uv = GetUV(point);
            Float2 local = uv - Hlsl.Floor(uv);
            float height = constants.tileSize * halfSqrt3;

            float distance;

            if ((local.X + local.Y) < 1.0f)
            {
                distance = Hlsl.Min(
                    Hlsl.Min(local.X, local.Y),
                    1.0f - local.X - local.Y);
            }
            else
            {
                distance = Hlsl.Min(
                    Hlsl.Min(1.0f - local.X, 1.0f - local.Y),
                    (local.X + local.Y) - 1.0f);
            }

            return distance * height;
        }

        /// <summary>
        /// Returns the triangle across the nearest edge, using the same distance terms as
        /// GetEdgeDistance. Each lower triangle borders upper triangles (below, to the left and in
        /// its own rhombus), and each upper triangle borders lower ones.
        /// </summary>
        private Float4 GetEdgeNeighborTile(Float2 point)
        {
            Float2 uv = GetUV(point);
            Float2 cell = Hlsl.Floor(uv);
            Float2 local = uv - cell;

            if ((local.X + local.Y) < 1.0f)
            {
                float leftDistance = local.X;
                float bottomDistance = local.Y;
                float hypotenuseDistance = 1.0f - local.X - local.Y;

                // The <= comparisons settle ties in a corner in favor of the bottom edge, then the
                // left edge.
                if ((bottomDistance <= local.X) && (bottomDistance <= hypotenuseDistance))
                {
                    return MakeTriangle(cell + new Float2(0.0f, -1.0f), 1.0f);
                }

                if (leftDistance <= hypotenuseDistance)
                {
                    return MakeTriangle(cell + new Float2(-1.0f, 0.0f), 1.0f);
                }

                return MakeTriangle(cell, 1.0f);
            }
            else
            {
                float rightDistance = 1.0f - local.X;
                float topDistance = 1.0f - local.Y;
                float hypotenuseDistance = (local.X + local.Y) - 1.0f;

                // In the upper triangle, ties go to the right edge first, then the top edge.
                if ((rightDistance <= topDistance) && (rightDistance <= hypotenuseDistance))
                {
                    return MakeTriangle(cell + new Float2(1.0f, 0.0f), 0.0f);
                }

                if (topDistance <= hypotenuseDistance)
                {
                    return MakeTriangle(cell + new Float2(0.0f, 1.0f), 0.0f);
                }

                return MakeTriangle(cell, 0.0f);
            }
        }

        /// <summary>
        /// Repeats Execute's seed, jitter and lightness steps for any tile, so a neighbor's color
        /// matches the flat color that tile's own pixels receive before bevel and grout.
        /// </summary>
        private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
        {
            uint seed = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
            float hueSeed = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            float saturationSeed = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            float lightnessSeed = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;

            Float2 sampleOffset =
                Hlsl.Floor(tile.ZW + (new Float2(hueSeed, saturationSeed) * constants.jitterAmount))
                + 0.5f
                - scenePosition;
            Float4 sampleColor = D2D.SampleInputAtOffset(0, sampleOffset);
            float lightnessScale = 1.0f + (lightnessSeed * constants.lightnessJitter);

            return new Float4(sampleColor.RGB * lightnessScale, sampleColor.A);
        }
    }
}
