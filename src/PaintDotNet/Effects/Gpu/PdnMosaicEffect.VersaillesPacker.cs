/*
 * Builds a 36-entry lookup table for a 6×6 cell grid that is tiled by twelve rectangular blocks.
 * For each cell it stores the offset back to its block's origin cell and the offset to the block's
 * center cell. The twelve blocks cover every cell exactly once, so every entry gets written.
 */
using PaintDotNet;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        private static partial class VersaillesPacker
        {
            public static RentedArray<Vector4Float> Pack()
            {
                // Index is cellY * 6 + cellX, so the 36 entries are row-major over the 6×6 grid.
                RentedArray<Vector4Float> vertices = new (36, false);

                InlineArray12<Vector4Int32> blocks = default;

                // Block (X, Y, Width, Height) = (cell X, cell Y, cells wide, cells tall).
                blocks[0]  = new Vector4Int32(x: 1, y: 0, z: 2, w: 2);
                blocks[1]  = new Vector4Int32(x: 3, y: 0, z: 2, w: 3);
                blocks[2]  = new Vector4Int32(x: 0, y: 1, z: 1, w: 1);
                blocks[3]  = new Vector4Int32(x: 5, y: 1, z: 1, w: 2);
                blocks[4]  = new Vector4Int32(x: 0, y: 2, z: 3, w: 2);
                blocks[5]  = new Vector4Int32(x: 3, y: 3, z: 1, w: 1);
                blocks[6]  = new Vector4Int32(x: 4, y: 3, z: 2, w: 2);
                blocks[7]  = new Vector4Int32(x: 0, y: 4, z: 2, w: 1);
                blocks[8]  = new Vector4Int32(x: 2, y: 4, z: 2, w: 2);
                blocks[9]  = new Vector4Int32(x: 1, y: 5, z: 1, w: 1);
                blocks[10] = new Vector4Int32(x: 4, y: 5, z: 1, w: 1);
                blocks[11] = new Vector4Int32(x: 5, y: 5, z: 2, w: 2);

                ReadOnlySpan<Vector4Int32> blocksSpan = blocks;

                foreach (Vector4Int32 block in blocksSpan)
                {
                    int blockWidth = block.Z;
                    int blockHeight = block.W;
                    // Integer division picks the center cell, rounding down for even sizes. For
                    // example, block 1 (2 wide, 3 tall) has its center at local (1, 1).
                    int localCenterX = blockWidth / 2;
                    int localCenterY = blockHeight / 2;

                    for (int j = 0; j < blockHeight; j++)
                    {
                        for (int i = 0; i < blockWidth; i++)
                        {
                            // The modulo wraps blocks past the edge. Block 11 at (5, 5), 2×2,
                            // covers cells (5,5), (0,5), (5,0) and (0,0).
                            int cellX = (block.X + i) % 6;
                            int cellY = (block.Y + j) % 6;
                            int index = cellY * 6 + cellX;

                            // For block 1, the cell at i=0, j=2 stores (0, -2, 1, -1).
                            vertices[index] = new Vector4Float(
                                x: -i,
                                y: -j,
                                z: localCenterX - i,
                                w: localCenterY - j);
                        }
                    }
                }

                return vertices;
            }
        }
    }
}
