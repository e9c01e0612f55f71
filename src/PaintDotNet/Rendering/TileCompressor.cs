/*
 * Compresses tiles of several pixel types by delegating to the pixel-specific TileCompressor
 * singletons.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed partial class TileCompressor
        : ITileCompressor
    {
        public static ITileCompressor Instance { get; } = new TileCompressor();

        private TileCompressor()
        {
        }

        /// <summary>
        /// The || chain tries the types in the order listed and stops at the first attempt that
        /// returns true; if every attempt returns false, so does this method.
        /// </summary>
        public bool CompressTile(ref IBitmap tile)
        {
            // We don't support/expect other pixel types for Bitmaps that are tiles for the TileCachedRenderer class.
            return
                TryCompressTile<ColorAlpha8>(ref tile) ||
                TryCompressTile<ColorBgra32>(ref tile) ||
                TryCompressTile<ColorBgra>(ref tile) ||
                TryCompressTile<ColorPbgra32>(ref tile) ||
                TryCompressTile<ColorPrgba64Half>(ref tile);
        }

        /// <summary>
        /// A uniform tile is disposed and replaced by a cached solid-color bitmap; otherwise it is
        /// left as is.
        /// </summary>
        public bool CompressTile<TPixel>(ref IBitmap<TPixel> tile)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return TileCompressor<TPixel>.Instance.CompressTile(ref tile);
        }
    }
}
