/*
 * Fills an entire destination surface with one ColorBgra. renderOffset is unused because every
 * pixel is identical. Unlike the alpha renderer, the constructor accepts any width and height
 * without checking them.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class SolidColorRendererBgra
        : IRenderer<ColorBgra>,
          ISolidColorRenderer<ColorBgra>
    {
        private int width;
        private int height;
        private ColorBgra color;

        public int Width => this.width;

        public int Height => this.height;

        public ColorBgra Color => this.color;

        public SolidColorRendererBgra(int width, int height, ColorBgra color)
        {
            this.width = width;
            this.height = height;
            this.color = color;
        }

        public unsafe void __InternalRenderDoNotCall__Use_RendererExtentions_RenderMethod_Instead(ISurface<ColorBgra> dst, Point2Int32 renderOffset)
        {
            int dstWidth = dst.Width;
            int dstHeight = dst.Height;
            int dstStride = dst.Stride;
            ColorBgra* dstData = dst.Scan0;

            // Rows are contiguous only when stride equals width times the pixel size; with 4-byte
            // pixels, width 100 needs stride 400 for a single fill of 100×height pixels. Width is
            // widened to long before multiplying so the count cannot overflow int.
            if (dstStride == dstWidth * sizeof(ColorBgra))
            {
                // Optimization when it is all contiguous data
                long totalLength = dstWidth * (long)dstHeight;
                BufferUtil.BitwiseFill<ColorBgra>(dstData, this.color, (ulong)totalLength);
            }
            else
            {
                // Unfortunate slower path
                for (int y = 0; y < dstHeight; ++y)
                {
                    ColorBgra* pRow = SurfaceUtil.GetRowPointer<ColorBgra>(dstData, dstStride, y);
                    BufferUtil.BitwiseFill<ColorBgra>(pRow, this.color, (ulong)dstWidth);
                }
            }
        }
    }
}
