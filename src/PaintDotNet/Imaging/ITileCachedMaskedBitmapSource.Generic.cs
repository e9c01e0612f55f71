/*
 * Typed view of a tile-cached masked bitmap source, exposing its typed upstream source and one
 * handle per tile.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal interface ITileCachedMaskedBitmapSource<TContent, TMask>
        : ITileCachedMaskedBitmapSource, IMaskedBitmapSource<TContent, TMask>
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo
    {
        new IMaskedBitmapSource<TContent, TMask> Source { get; }

        /// <summary>
        /// Tiles are addressed by column and row index, not by pixel position.
        /// </summary>
        RefHandle<IMaskedBitmap<TContent, TMask>> GetTileHandle(int tileColumn, int tileRow);
    }
}
