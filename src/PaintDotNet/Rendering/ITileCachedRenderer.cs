/*
 * Renderer whose tiles have edge length 1 << TileEdgeLog2, so a value of 7 gives 128. Tiles are
 * fetched as handles by column and row.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface ITileCachedRenderer<TPixel>
        : IRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        int TileEdgeLog2 { get; }
        RefHandle<ISurfaceRef<TPixel>> GetTileTicket(int tileColumn, int tileRow);
    }
}
