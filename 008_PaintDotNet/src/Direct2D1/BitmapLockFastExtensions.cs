using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// LockFast for the device-context helpers of this namespace (DeviceContextExtensions'
/// CreateSharedBitmap, DeviceBitmapExtensions' CopyFromBitmap), with the behaviour of
/// PaintDotNet.Imaging.BitmapExtensions.LockFast in 008_PaintDotNet/src/Imaging/BitmapExtensions.cs.
/// That file stays out of the build while the BitmapSourceExtensions it calls does not compile;
/// declared in this namespace, these are found before it by the callers here, so the two never
/// clash. Once it builds, this class can go.
/// </summary>
internal static class BitmapLockFastExtensions
{
    /// <summary>
    /// If the bitmap already is a lock it is reused without owning it (false), so disposing the
    /// handle leaves it alone. Otherwise the new full-size lock is owned (true) and released
    /// with the handle.
    /// </summary>
    internal static RefHandle<IBitmapLock> LockFast(this IBitmap bitmap, BitmapLockOptions lockOptions)
    {
        if (bitmap is IBitmapLock bl)
        {
            return RefHandle.Create(bl, false);
        }
        else
        {
            return RefHandle.Create(bitmap.Lock(new RectInt32(Point2Int32.Zero, bitmap.Size), lockOptions), true);
        }
    }

    /// <summary>
    /// Only a rect equal to the full bounds may reuse an existing lock; any other rect always
    /// takes a new owned lock.
    /// </summary>
    internal static RefHandle<IBitmapLock> LockFast(this IBitmap bitmap, RectInt32 srcRect, BitmapLockOptions lockOptions)
    {
        if (srcRect == new RectInt32(Point2Int32.Zero, bitmap.Size))
        {
            return LockFast(bitmap, lockOptions);
        }
        else
        {
            return RefHandle.Create(bitmap.Lock(srcRect, lockOptions), true);
        }
    }
}
