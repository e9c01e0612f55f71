/*
 * Splits each render request into fixed-size tiles and renders them one after another from the
 * source: left to right within each band, bands top to bottom. Each tile is a slice of the
 * destination, and the render offset is shifted by the tile's position, so the source sees the
 * same coordinates as in an untiled render. Width and height are captured from the source at
 * construction.
 */
using System;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class TileizeRenderer<TPixel>
        : IRenderer<TPixel>,
        IRendererScheduler<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private readonly IRenderer<TPixel> source;
        private readonly int width;
        private readonly int height;
        private readonly SizeInt32 tileSize;

        public IRenderer<TPixel> Source => source;
        public int Width => width;
        public int Height => height;

        public TileizeRenderer(IRenderer<TPixel> source, SizeInt32 tileSize)
        {
            this.source = source;
            this.width = source.Width;
            this.height = source.Height;
            this.tileSize = tileSize;
        }

        public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            var tileSize = this.tileSize;

            for (int tileTop = 0; tileTop < dst.Height; tileTop += tileSize.height)
            {
                int tileUpper = tileTop;
                // Edge tiles are clipped to the destination; e.g. a height of 100 with a tile
                // height of 64 gives bands covering rows 0 to 63 and 64 to 99.
                int tileLower = Math.Min(dst.Height, tileTop + tileSize.height);

                for (int tileLeft = 0; tileLeft < dst.Width; tileLeft += tileSize.width)
                {
                    int tileRight = tileLeft;
                    int tileLeftOut = Math.Min(dst.Width, tileLeft + tileSize.width);

                    RectInt32 tileBoundsH = RectInt32.FromEdges(tileRight, tileUpper, tileLeftOut, tileLower);
                    source.Render(dst.Slice(tileBoundsH), Point2Int32.Offset(renderOffset, tileRight, tileUpper));
                }
            }
        }
    }
}
