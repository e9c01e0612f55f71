/*
 * Pools device bitmaps for one Direct2D device, grouped into buckets keyed by device pixel format.
 * Get attaches one pool to the device's innermost reference and hands out a fresh reference to it.
 * The pool owns a device context with multithreaded optimizations, and every bucket it creates is
 * built on that context. Allocate finds or lazily creates the bucket for the source's format,
 * while Return and WasAllocatedBy ask each bucket whether it made the bitmap. The bucket map is
 * touched only under bucketsSync, and work on the buckets themselves runs on snapshots taken
 * outside the lock.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Runtime;
using System;
using System.Collections.Immutable;
using System.Drawing;
using System.Threading;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.Canvas;

internal sealed class DeviceBitmapPool
    : RefTrackedObject,
      IDeviceBitmapPool
{
    private static readonly object attachedInstanceKey = new object();
    private static readonly Func<object, object> instanceFactory =
        (object deviceRef) => new DeviceBitmapPool((IDevice)deviceRef);

    public static IDeviceBitmapPool Get(IDevice device)
    {
        // Lookup uses the innermost reference, so wrapped references to one device share a single
        // attached pool, and each call hands back its own reference via CreateRef.
        return ((IDeviceBitmapPool)AttachedData.GetOrSetValue(device.GetInnermostRef(), attachedInstanceKey, instanceFactory)).CreateRef();
    }

    public static IDeviceBitmapPool Get(IDeviceContext deviceContext)
    {
        return Get(deviceContext.Device);
    }

    private readonly Collections.SnapshottableDictionary<DevicePixelFormat, DeviceBitmapPoolBucket> buckets = [];
    private readonly Lock bucketsSync = new();
    private IDeviceContext? deviceContext;

    private DeviceBitmapPool(IDevice device)
    {
        deviceContext = device.CreateDeviceContext(DeviceContextOptions.EnableMultithreadedOptimizations);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ImmutableDictionary<DevicePixelFormat, DeviceBitmapPoolBucket> buckets;
            
            using (bucketsSync.EnterScope())
            {
                // Buckets are taken out under the lock but disposed after it is released, so slow
                // disposal never holds up other threads waiting on bucketsSync.
                buckets = this.buckets.GetSnapshot();
                this.buckets.Clear();
            }

            foreach (DeviceBitmapPoolBucket bucket in buckets.Values)
            {
                bucket.Dispose();
            }
        }

        // The device context is freed after the buckets that were built on it have been disposed.
        DisposableUtil.Free(ref deviceContext, disposing);

        base.Dispose(disposing);
    }

    public IDeviceContext DeviceContext => deviceContext;

    public IDeviceBitmap Allocate(IBitmap source, DeviceBitmapAllocateMode sizeMode)
    {
        using var beginEvent = Systrace.BeginEvent("DeviceBitmapPool::Allocate");

        PixelFormat pixelFormat = source.PixelFormat;
        DevicePixelFormat devicePixelFormat = pixelFormat.GetDevicePixelFormat();

        DeviceBitmapPoolBucket bucket;

        using (bucketsSync.EnterScope())
        {
            // Two source formats that map to the same DevicePixelFormat share one bucket, since
            // the key is the device format rather than the source PixelFormat.
            if (!this.buckets.TryGetValue(devicePixelFormat, out bucket))
            {
                bucket = new DeviceBitmapPoolBucket(deviceContext, devicePixelFormat);
                this.buckets.Add(devicePixelFormat, bucket);
            }
        }

        // Allocation runs outside the lock, so threads allocating from different buckets do not
        // wait on each other.
        return bucket.Allocate(source, sizeMode);
    }

    public void Clear()
    {
        ImmutableDictionary<DevicePixelFormat, DeviceBitmapPoolBucket> buckets;
        
        using (bucketsSync.EnterScope())
        {
            buckets = this.buckets.GetSnapshot();
            this.buckets.Clear();
        }

        foreach (IDeviceBitmapPool bucket in buckets.Values)
        {
            // Each bucket is emptied and then disposed, so the next Allocate for that format
            // builds a new bucket.
            bucket.Clear();
            ((DeviceBitmapPoolBucket)bucket).Dispose();
        }
    }

    public void Return(IDeviceBitmap bitmap)
    {
        if (IsDisposed)
        {
            return;
        }

        ImmutableDictionary<DevicePixelFormat, DeviceBitmapPoolBucket> cachedBuckets;

        using (bucketsSync.EnterScope())
        {
            cachedBuckets = buckets.GetSnapshot();
        }

        // The first bucket that claims the bitmap takes it back; a bitmap no bucket claims falls
        // through to Dispose below.
        foreach (IDeviceBitmapPool bucket in cachedBuckets.Values)
        {
            if (bucket.WasAllocatedBy(bitmap))
            {
                bucket.Return(bitmap);
                return;
            }
        }

        // We don't want to leak it
        bitmap.Dispose();
    }

    public bool WasAllocatedBy(IDeviceBitmap bitmap)
    {
        ImmutableDictionary<DevicePixelFormat, DeviceBitmapPoolBucket> buckets;

        using (bucketsSync.EnterScope())
        {
            buckets = this.buckets.GetSnapshot();
        }

        foreach (DeviceBitmapPoolBucket cachedBucket in buckets.Values)
        {
            if (cachedBucket.WasAllocatedBy(bitmap))
            {
                return true;
            }
        }

        return false;
    }
}


internal static class DeviceBitmapPoolExtensions
{
    /// <summary>
    /// Shorthand for callers that want the bitmap at exactly the source's size.
    /// </summary>
    public static IDeviceBitmap Allocate(this IDeviceBitmapPool pool, IBitmap source)
    {
        return pool.Allocate(source, DeviceBitmapAllocateMode.ExactSize);
    }
}
