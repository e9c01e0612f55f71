using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Replaces a tile whose pixels are all one colour with a shared solid-colour object. On
    /// success the caller's reference is disposed and swapped, and the method returns true. It
    /// returns false and leaves the tile untouched when the tile is already solid or not uniform.
    /// </summary>
    internal sealed class TileCompressor<TPixel>
        : ITileCompressor<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public static ITileCompressor<TPixel> Instance { get; } = new TileCompressor<TPixel>();

        private TileCompressor()
        {
        }

        public unsafe bool CompressTile(ref RefHandle<ISurfaceRef<TPixel>> tile)
        {
            Validate.IsNotNullOrDisposed(tile.Ref, nameof(tile));

            // Skip if it's already an ISolidColorRenderer<TPixel>
            if (tile.Ref is ISolidColorRenderer<TPixel>)
            {
                // Returning false here stops the same tile from being compressed a second time.
                return false;
            }

            var tileSize = tile.Ref.Size();

            // Are all the pixels the same?
            if (!PixelKernels.ArePixelsHomogenous<TPixel>(tile.Ref.Scan0, tileSize, tile.Ref.Stride, out var homogenousPixelColor))
            {
                // no, so bail out
                return false;
            }

            // It's all the same color!

            // Get rid of the tile
            tile.Dispose();

            // Use an ISolidColorRenderer<TPixel> instead
            tile = SolidColorSurfaceCache.Get(tileSize, homogenousPixelColor);
            // The new tile comes from a cache, so tiles with the same size and colour share one
            // instance.
            return true;
        }

        public unsafe bool CompressTile(ref IBitmap<TPixel> tile)
        {
            Validate.IsNotNullOrDisposed(tile, nameof(tile));

            // Skip if it's already an ISolidColorBitmap<TPixel>
            using (var solidColorTile = tile.TryCastOrCreateRefUnsafe<ISolidColorBitmap<TPixel>>())
            {
                // The cast reference is disposed at once; it is only used to test the type.
                if (solidColorTile.HasRef)
                {
                    return false;
                }
            }

            var tileSize = tile.Size;

            // Are all the pixels the same?
            TPixel homogenousPixelColor;
            using (var srcTileBitmapLock = tile.LockFast(BitmapLockOptions.Read))
            {
                // The read lock is released before the tile is disposed below, so disposal never
                // happens while the bitmap is locked.
                if (!PixelKernels.ArePixelsHomogenous<TPixel>(srcTileBitmapLock.Ref.Buffer, tileSize, srcTileBitmapLock.Ref.BufferStride, out homogenousPixelColor))
                {
                    // no, so bail out
                    return false;
                }
            }

            // It's all the same color!

            // Get rid of the tile
            tile.Dispose();

            // Use an ISolidColorBitmap<TPixel> instead
            var solidColorModel = SolidColorBitmapCache.Get(tileSize, homogenousPixelColor);
            // The cached model is detached or re-referenced so that the caller owns the reference
            // it gets back.
            tile = solidColorModel.DetachOrCreateRef();
            return true;
        }

        public unsafe bool CompressTile(ref RefHandle<IBitmap<TPixel>> tile)
        {
            Validate.IsNotNullOrDisposed(tile.Ref, nameof(tile));

            // Skip if it's already an ISolidColorBitmap<TPixel>
            using (var solidColorTile = tile.Ref.TryCastOrCreateRefUnsafe<ISolidColorBitmap<TPixel>>())
            {
                if (solidColorTile.Ref is not null)
                {
                    return false;
                }
            }

            var tileSize = tile.Ref.Size;

            // Are all the pixels the same?
            TPixel homogenousPixelColor;
            using (var srcTileBitmapLock = tile.Ref.LockFast(BitmapLockOptions.Read))
            {
                if (!PixelKernels.ArePixelsHomogenous<TPixel>(srcTileBitmapLock.Ref.Buffer, tileSize, srcTileBitmapLock.Ref.BufferStride, out homogenousPixelColor))
                {
                    // no, so bail out
                    return false;
                }
            }

            // It's all the same color!

            // Get rid of the tile
            tile.Dispose();

            // Use an ISolidColorBitmap<TPixel> instead
            tile = SolidColorBitmapCache.Get(tileSize, homogenousPixelColor).Cast<IBitmap<TPixel>>();
            return true;
        }
    }
}
