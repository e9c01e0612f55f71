/*
 * Describes a pixel source cached in tiles with an edge of 1 << TileEdgeLog2, giving out a handle
 * to each tile by column and row.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

internal interface ITileCachedBitmapSource<TPixel>
    : IBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    int TileEdgeLog2 { get; }

    RefHandle<ILockedBitmap<TPixel>> GetTileHandle(int tileColumn, int tileRow);
}
