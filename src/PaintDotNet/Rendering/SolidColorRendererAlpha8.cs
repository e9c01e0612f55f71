/*
 * Fills an entire alpha-only destination with one stored byte value. renderOffset is ignored
 * because every pixel gets the same value. The constructor rejects a width or height that is not
 * positive.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class SolidColorRendererAlpha8
        : IRenderer<ColorAlpha8>,
          ISolidColorRenderer<ColorAlpha8>
    {
        private readonly int width;
        private readonly int height;
        private readonly byte fillValue;

        public int Width => this.width;

        public int Height => this.height;

        public ColorAlpha8 Color => new ColorAlpha8(this.fillValue);

        public SolidColorRendererAlpha8(int width, int height, ColorAlpha8 color)
        {
            Validate.Begin()
                .IsPositive(width, nameof(width))
                .IsPositive(height, nameof(height))
                .Check();

            this.width = width;
            this.height = height;
            this.fillValue = color.A;
        }

        public unsafe void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<ColorAlpha8> dst, Point2Int32 renderOffset)
        {
            int dstWidth = dst.Width;
            int dstHeight = dst.Height;
            int dstStride = dst.Stride;
            byte* dstData = (byte*)dst.Scan0;

            // Each pixel is one byte, so rows are back to back only when stride equals width. In
            // that case one fill covers everything; for example, 100x50 fills 5000 bytes. The
            // product is taken in ulong so large sizes cannot overflow int. Otherwise each row is
            // filled on its own, which leaves the padding bytes between rows untouched.
            if (dstWidth == dst.Stride)
            {
                // Optimization when it is all contiguous data
                ulong totalLength = (ulong)dstWidth * (ulong)dstHeight;
                BufferUtil.BitwiseFill(dstData, this.fillValue, totalLength);
            }
            else
            {
                // Unfortunate slower path
                for (int y = 0; y < dstHeight; ++y)
                {
                    byte* pRow = SurfaceUtil.GetRowPointer(dstData, dstStride, y);
                    BufferUtil.BitwiseFill(pRow, this.fillValue, (ulong)dstWidth);
                }
            }
        }
    }
}
