/*
 * Abstract disposable base that holds a source bitmap, two colour profiles, and a cache of
 * per-pixel-format input bitmaps built by the derived CreateInputBitmap. Cached entries are soft
 * references, so a target may already be gone when read. Disposal empties the cache under its
 * lock, disposes the bitmaps still alive, then frees the owned fields.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace PaintDotNet.AppModel;

internal abstract partial class GetPluginInputBitmapCacheBase<TIInputBitmap>
    : Disposable
    where TIInputBitmap : class, IBitmapSource
{
    private IBitmapSource bitmap;
    private IColorProfile? colorProfile;
    private IColorProfile? colorProfileLinear;

    protected abstract void ValidateInputPixelFormat(in PixelFormat pixelFormat);

    protected abstract TIInputBitmap CreateInputBitmap(IBitmapSource convertedBitmap, IColorProfile colorProfile);

    /// <summary>
    /// One cached input bitmap per pixel format; the dictionary also serves as the lock object for
    /// cache access.
    /// </summary>
    private readonly Dictionary<PixelFormat, SoftReference<TIInputBitmap>> pixelFormatToBitmapCache = new();

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            SoftReference<TIInputBitmap>[] bitmaps;

            // Entries are copied and cleared while locked; disposal happens outside the lock, so
            // bitmap disposal never runs while holding it.
            lock (this.pixelFormatToBitmapCache)
            {
                bitmaps = this.pixelFormatToBitmapCache.Values.ToArray();
                this.pixelFormatToBitmapCache.Clear();
            }

            foreach (var bitmapSoftRef in bitmaps)
            {
                // Targets that were already reclaimed come back null and are skipped.
                var bitmap = bitmapSoftRef.TryGetTarget();
                bitmap?.Dispose();
            }
        }

        // The owned fields are released on both the disposing and the finalizer path, with the
        // flag passed on to Free.
        DisposableUtil.Free(ref this.bitmap, disposing);
        DisposableUtil.Free(ref this.colorProfile, disposing);
        DisposableUtil.Free(ref this.colorProfileLinear, disposing);

        base.Dispose(disposing);
    }
}
