using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Threading;
using System;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Rendering
{
    internal sealed class ResizeNearestNeighborRendererBgra
        : RendererBgraBase
    {
        private readonly IRenderer<ColorBgra> source;
        private readonly int sourceWidth;
        private readonly int sourceHeight;
        private readonly int[] dstToSrcX;
        private readonly int[] dstToSrcY;

        public ResizeNearestNeighborRendererBgra(IRenderer<ColorBgra> source, int newWidth, int newHeight)
            : base(newWidth, newHeight)
        {
            this.source = source;
            this.sourceWidth = this.source.Width;
            this.sourceHeight = this.source.Height;

            // Each output pixel samples the source pixel under its center: for a 4-wide source
            // shrunk to 2, dstX 0 maps to floor(0.5*4/2)=1 and dstX 1 to floor(1.5*4/2)=3.
            this.dstToSrcX = LookupTable.Create(0, newWidth, dstX => (int)Math.Floor((dstX + 0.5) * sourceWidth / this.Width));
            this.dstToSrcY = LookupTable.Create(0, newHeight, dstY => (int)Math.Floor((dstY + 0.5) * sourceHeight / this.Height));
        }

        protected override unsafe void OnRender(ISurface<ColorBgra> dst, Point2Int32 renderOffset)
        {
            var dstBounds = new RectInt32(renderOffset, dst.Size());

            // Both tables rise with the index, so the first and last output pixel bound the source
            // rectangle read for this tile.
            int srcLeft = this.dstToSrcX[dstBounds.Left];
            int srcTop = this.dstToSrcY[dstBounds.Top];
            // Plus one because the table gives an inclusive index while Right and Bottom are
            // exclusive.
            int srcRight = this.dstToSrcX[dstBounds.Right - 1] + 1;
            int srcBottom = this.dstToSrcY[dstBounds.Bottom - 1] + 1;
            int srcWidth = srcRight - srcLeft;
            int srcHeight = srcBottom - srcTop;
            int outWidth = dst.Width;
            int outHeight = dst.Height;

            RectInt32 srcBounds = new RectInt32(srcLeft, srcTop, srcWidth, srcHeight);

            using (var srcSurface = this.source.UseTileOrToSurface(srcBounds))
            {
                for (int dy = 0; dy < outHeight; ++dy)
                {
                    // Compute the absolute y-index of the destination pixel to be drawn in this output row.
                    int actualDstY = dy + dstBounds.Top;

                    // Compute the absolute y-index of the source pixel we need to sample from.
                    int srcY = this.dstToSrcY[actualDstY] - srcBounds.Top;
                    // Row and column lookups subtract the tile origin because srcSurface holds
                    // only srcBounds, not the whole source.
                    var srcRow = (ColorBgra32*)srcSurface.GetRowPointer(srcY);
                    var dstRow = (ColorBgra32*)dst.GetRowPointer(dy);

                    for (int dx = 0; dx < outWidth; ++dx)
                    {
                        // Compute the absolute x-index of the destination pixel to be drawn in this output column.
                        int actualDstX = dx + dstBounds.Left;

                        // Compute the absolute x-index of the source pixel we need to sample from.
                        int srcX = this.dstToSrcX[actualDstX] - srcBounds.Left;

                        dstRow[dx] = srcRow[srcX];
                    }
                }
            }
        }
    }
}
