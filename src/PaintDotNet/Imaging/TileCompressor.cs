/*
 * Replaces a tile whose pixels are all identical with a solid-color bitmap of the same size and
 * color from SolidColorBitmapCache. The swap happens in the caller's variable through a ref
 * parameter. The non-generic class resolves a tile's runtime pixel format through IPixelFormatFunc
 * structs, wrapping the ref in CommunityToolkit's Ref<T> so it survives the generic dispatch. Its
 * generic overloads forward to TileCompressor<TPixel>, which handles plain bitmaps, locked bitmaps
 * and handles to either. Every TileCompressor<TPixel> method returns true only when it replaced
 * the tile.
 */
using CommunityToolkit.HighPerformance;

using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class TileCompressor
    : ITileCompressor
{
    /// <summary>
    /// The constructor is private, so this stateless instance is the only one.
    /// </summary>
    public static ITileCompressor Instance { get; } = new TileCompressor();

    private TileCompressor()
    {
    }

    public bool CompressTile(ref IBitmap tile)
    {
        // Ref<IBitmap> points at the caller's variable, so a replacement made for the resolved
        // pixel type lands in tile itself.
        return ((IBitmapSource)tile).PixelFormat.Invoke(TryCompressBitmapTileFunc.Instance, new(ref tile));
    }

    public bool CompressTile<TPixel>(ref IBitmap<TPixel> tile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return TileCompressor<TPixel>.Instance.CompressTile(ref tile);
    }

    public bool CompressTile(ref ILockedBitmap tile)
    {
        // Same route for locked bitmaps, through the locked-bitmap dispatch struct.
        return tile.PixelFormat.Invoke(TryCompressLockedBitmapTileFunc.Instance, new(ref tile));
    }

    public bool CompressTile<TPixel>(ref ILockedBitmap<TPixel> tile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return TileCompressor<TPixel>.Instance.CompressTile(ref tile);
    }

    private readonly partial struct TryCompressBitmapTileFunc : IPixelFormatFunc<Ref<IBitmap>, bool>
    {
        public static readonly TryCompressBitmapTileFunc Instance = new();

        public bool Invoke<TPixel>(in Ref<IBitmap> context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return TryCompressBitmapTile<TPixel>(ref context.Value);
        }
    }

    private readonly partial struct TryCompressLockedBitmapTileFunc : IPixelFormatFunc<Ref<ILockedBitmap>, bool>
    {
        public static readonly TryCompressLockedBitmapTileFunc Instance = new();

        public bool Invoke<TPixel>(in Ref<ILockedBitmap> context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return TryCompressLockedBitmapTile<TPixel>(ref context.Value);
        }
    }
}

internal sealed class TileCompressor<TPixel>
    : ITileCompressor<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// One stateless instance exists per pixel type.
    /// </summary>
    public static ITileCompressor<TPixel> Instance { get; } = new TileCompressor<TPixel>();

    private TileCompressor()
    {
    }

    public unsafe bool CompressTile(ref IBitmap<TPixel> tile)
    {
        Validate.IsNotNullOrDisposed(tile, nameof(tile));

        // A tile that is already a solid-color bitmap is left alone and reports false. The cast
        // reference is released in finally whichever way the check goes.
        var tileCastRef = tile.TryCastOrCreateRefUnsafe<ISolidColorBitmap<TPixel>>();

        try
        {
            if (tileCastRef.HasRef)
            {
                return false;
            }
        }
        finally
        {
            tileCastRef.Dispose();
        }

        SizeInt32 tileSize = tile.Size;
        TPixel pixel;

        // The read lock covers only the scan and is released before the tile is disposed.
        using (var tileLock = tile.LockFast(BitmapLockOptions.Read))
        {
            // On success, pixel holds the one shared value; a tile whose pixels all equal one
            // color yields that color. A single differing pixel gives false and leaves the tile
            // untouched.
            if (!PixelKernels.ArePixelsHomogenous<TPixel>(
                tileLock.Ref.Buffer,
                tileSize,
                tileLock.Ref.BufferStride,
                out pixel))
            {
                return false;
            }
        }

        // The caller's reference is released before the variable is overwritten. Afterwards tile
        // may point at a cached bitmap shared by other tiles of the same size and color.
        tile.Dispose();
        RefHandle<ISolidColorBitmap<TPixel>> solidTileHandle = SolidColorBitmapCache.Get(tileSize, pixel);
        tile = solidTileHandle.DetachOrCreateRef();

        return true;
    }

    /// <summary>
    /// Same steps for a locked bitmap: its buffer is scanned directly, with no extra lock taken.
    /// </summary>
    public unsafe bool CompressTile(ref ILockedBitmap<TPixel> tile)
    {
        Validate.IsNotNullOrDisposed(tile, nameof(tile));

        var tileCastRef = tile.TryCastOrCreateRefUnsafe<ISolidColorBitmap<TPixel>>();

        try
        {
            if (tileCastRef.HasRef)
            {
                return false;
            }
        }
        finally
        {
            tileCastRef.Dispose();
        }

        SizeInt32 tileSize = tile.Size;

        if (!PixelKernels.ArePixelsHomogenous<TPixel>(
            tile.Buffer,
            tileSize,
            tile.BufferStride,
            out TPixel pixel))
        {
            return false;
        }

        tile.Dispose();
        RefHandle<ISolidColorBitmap<TPixel>> solidTileHandle = SolidColorBitmapCache.Get(tileSize, pixel);
        tile = solidTileHandle.DetachOrCreateRef();

        return true;
    }

    /// <summary>
    /// Handle variants: on success the whole handle is disposed and replaced by the cache's handle,
    /// cast to the requested interface.
    /// </summary>
    public unsafe bool CompressTile(ref RefHandle<IBitmap<TPixel>> tile)
    {
        Validate.IsNotNullOrDisposed(tile.Ref, nameof(tile));

        var tileCastRef = tile.Ref.TryCastOrCreateRefUnsafe<ISolidColorBitmap<TPixel>>();

        try
        {
            if (tileCastRef.Ref is not null)
            {
                return false;
            }
        }
        finally
        {
            tileCastRef.Dispose();
        }

        SizeInt32 tileSize = tile.Ref.Size;
        TPixel pixel;

        using (var tileLock = tile.Ref.LockFast(BitmapLockOptions.Read))
        {
            if (!PixelKernels.ArePixelsHomogenous<TPixel>(
                tileLock.Ref.Buffer,
                tileSize,
                tileLock.Ref.BufferStride,
                out pixel))
            {
                return false;
            }
        }

        tile.Dispose();
        tile = SolidColorBitmapCache.Get(tileSize, pixel).Cast<IBitmap<TPixel>>();

        return true;
    }

    /// <summary>
    /// As the handle variant above, except the buffer is read straight from the locked bitmap
    /// without taking a lock.
    /// </summary>
    public unsafe bool CompressTile(ref RefHandle<ILockedBitmap<TPixel>> tile)
    {
        Validate.IsNotNullOrDisposed(tile.Ref, nameof(tile));

        var tileCastRef = tile.Ref.TryCastOrCreateRefUnsafe<ISolidColorBitmap<TPixel>>();

        try
        {
            if (tileCastRef.Ref is not null)
            {
                return false;
            }
        }
        finally
        {
            tileCastRef.Dispose();
        }

        SizeInt32 tileSize = tile.Ref.Size;

        if (!PixelKernels.ArePixelsHomogenous<TPixel>(
            tile.Ref.Buffer,
            tileSize,
            tile.Ref.BufferStride,
            out TPixel pixel))
        {
            return false;
        }

        tile.Dispose();
        // The cache handle is cast to ILockedBitmap<TPixel> so it fits the caller's handle type.
        tile = SolidColorBitmapCache.Get(tileSize, pixel).Cast<ILockedBitmap<TPixel>>();

        return true;
    }
}
