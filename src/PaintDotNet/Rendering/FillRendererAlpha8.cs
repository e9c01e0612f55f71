/*
 * Fills an alpha-only surface with one constant byte. The fill area comes from the destination
 * surface's width and height, not from the renderer's own Width and Height, which are only
 * reported to callers.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer;
using System;

namespace PaintDotNet.Rendering
{
    public sealed class FillRendererAlpha8
        : IRenderer<ColorAlpha8>, IConstValueRenderer<ColorAlpha8>
    {
        private readonly int width;
        private readonly int height;
        private readonly byte fillValue;

        public int Width => width;

        public int Height => height;

        public ColorAlpha8 ConstValue => new ColorAlpha8(fillValue);

        public unsafe void Render(ISurface<ColorAlpha8> dst, Point2Int32 srcRect)
        {
            int dstWidth = dst.Width;
            int dstHeight = dst.Height;
            int dstStride = dst.Stride;

            byte* dstAddress = (byte*)dst.Scan0;

            // With one byte per pixel, a width equal to the stride means the rows are contiguous,
            // so one fill of width times height bytes covers the surface; the ulong math keeps a
            // 50000 by 50000 surface from overflowing int.
            if (dstWidth == dst.Stride)
            {
                ulong count = (ulong)dstWidth * (ulong)dstHeight;
                Memory.FillMemory(dstAddress, this.fillValue, count);
            }
            else
            {
                ulong count = (ulong)dstWidth;
                for (int y = 0; y < dstHeight; ++y)
                {
                    // Otherwise each row is filled separately to skip padding: width 100, stride
                    // 128 and three rows fill 100 bytes at offsets 0, 128 and 256.
                    var rowPointer = dstAddress + ((long)y * (long)dstStride);
                    Memory.FillMemory(rowPointer, this.fillValue, count);
                }
            }
        }

        public FillRendererAlpha8(int width, int height, ColorAlpha8 fillValue)
        {
            Validate.Begin()
                .IsPositive(width, nameof(width))
                .IsPositive(height, nameof(height))
                .Check();

            this.width = width;
            this.height = height;
            // Only the alpha byte is kept; ConstValue rebuilds the color from it.
            this.fillValue = fillValue.A;
        }
    }
}
