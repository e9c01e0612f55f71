using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal static class RendererTileExtensions
    {
        /// <summary>
        /// The pixels of <paramref name="bounds"/> as a surface the caller disposes through the
        /// handle: when the renderer keeps tiles and bounds is exactly one of them, that tile is
        /// used without a copy; otherwise a new surface of bounds' size is rendered from bounds'
        /// corner.
        /// </summary>
        public static RefHandle<ISurfaceRef<TPixel>> UseTileOrToSurface<TPixel>(this IRenderer<TPixel> renderer, RectInt32 bounds)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            if (renderer is ITileCachedRenderer<TPixel> tileCachedRenderer)
            {
                int tileEdgeLog2 = tileCachedRenderer.TileEdgeLog2;
                int tileEdge = 1 << tileEdgeLog2;
                int tileColumn = bounds.X >> tileEdgeLog2;
                int tileRow = bounds.Y >> tileEdgeLog2;

                // Tiles at the right and bottom edges are cut to the renderer's size.
                RectInt32 tileBounds = RectInt32.Intersect(
                    new RectInt32(tileColumn << tileEdgeLog2, tileRow << tileEdgeLog2, tileEdge, tileEdge),
                    new RectInt32(Point2Int32.Zero, renderer.Size()));

                if (bounds.X >= 0 && bounds.Y >= 0 && tileBounds == bounds)
                {
                    return tileCachedRenderer.GetTileTicket(tileColumn, tileRow);
                }
            }

            ISurfaceRef<TPixel> surface = SurfaceAllocator.Get<TPixel>().Allocate(bounds.Size, BitmapAllocationOptions.Uninitialized);
            try
            {
                // Render writes every pixel of the new surface, so it needs no clearing.
                renderer.Render(surface, bounds.Location);
            }
            catch
            {
                surface.Dispose();
                throw;
            }

            return new RefHandle<ISurfaceRef<TPixel>>(surface, takeOwnership: true);
        }
    }
}
