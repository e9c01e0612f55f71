/*
 * Extension helpers for device bitmaps: mapping a bitmap for direct pixel access, and copying
 * pixels into it from another device bitmap, a device context, a bitmap lock, a CPU bitmap or a
 * raw pixel region. The bitmap and region copies treat a missing destination offset as the origin,
 * clip the destination rectangle to the device bitmap's pixel size, and end in CopyFromMemory with
 * a buffer pointer and stride.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.RenderingInterop.Direct2DInterop;

namespace PaintDotNet.Direct2D1;

public static class DeviceBitmapExtensions
{
    public static MappedDeviceBitmapScope UseMap(this IDeviceBitmap deviceBitmap, MapOptions options, out MappedRect mappedRect)
    {
        Validate.IsNotNull(deviceBitmap);

        // Map runs before the scope is built, so mappedRect is already filled when the scope is
        // returned, and the scope wraps the same bitmap.
        mappedRect = deviceBitmap.Map(options);

        return new MappedDeviceBitmapScope(deviceBitmap);
    }

    public static void CopyFromBitmap(
        this IDeviceBitmap deviceBitmap,
        IDeviceBitmap bitmap,
        in RectInt32? srcRect = null)
    {
        Validate.IsNotNull(deviceBitmap);
        // The null offset leaves the choice of destination offset to the overload being called.
        Point2Int32? dstOffset = null;
        deviceBitmap.CopyFromBitmap(dstOffset, bitmap, srcRect);
    }

    public static void CopyFromDeviceContext(
        this IDeviceBitmap deviceBitmap,
        IDeviceContext deviceContext,
        in RectInt32? srcRect = null)
    {
        Validate.IsNotNull(deviceBitmap);
        Point2Int32? dstOffset = null;
        deviceBitmap.CopyFromDeviceContext(dstOffset, deviceContext, srcRect);
    }

    public static unsafe void CopyFromBitmapLock(
        this IDeviceBitmap deviceBitmap,
        in RectInt32? dstRect,
        IBitmapLock src)
    {
        Validate.Begin()
            .IsNotNull(deviceBitmap)
            .IsNotNull(src)
            .Check();

        deviceBitmap.CopyFromMemory(dstRect, src.Buffer, src.BufferStride);
    }

    public static unsafe void CopyFromBitmap(
        this IDeviceBitmap deviceBitmap,
        Point2Int32? dstOffset,
        IBitmap source,
        in RectInt32? srcRect)
    {
        Validate.IsNotNull(deviceBitmap);

        // Destination rectangle is the source rectangle's size placed at dstOffset, then
        // intersected with the device bitmap; e.g. a 100x80 device bitmap, offset (90,70) and a
        // 20x20 source give (90,70,10,10).
        Point2Int32 dstOffset1 = dstOffset ?? Point2Int32.Zero;
        var srcRectInSource = srcRect ?? source.Bounds();

        RectInt32 dstRectAsSource = new(dstOffset1, srcRectInSource.Size);

        var deviceBitmapSizeInt32 = deviceBitmap.PixelSize;
        var validDstRect = RectInt32.Intersect(dstRectAsSource, new(Point2Int32.Zero, deviceBitmapSizeInt32));

        // fast path: the source rect covers the whole device bitmap and the source is already a lock
        if (srcRectInSource.Location.IsZero && srcRectInSource.Size == deviceBitmapSizeInt32)
        {
            // A source that is itself a lock, or a proxy whose inner reference is one, is copied
            // straight from its buffer without taking a new lock.
            IBitmapLock? fastLock = source as IBitmapLock ?? (source as IObjectRefProxy)?.InnerRef as IBitmapLock;
            if (fastLock is not null)
            {
                deviceBitmap.CopyFromMemory(validDstRect, fastLock.Buffer, fastLock.BufferStride);
                return;
            }
        }

        // Otherwise the source rectangle is locked for reading, and the lock is disposed when the
        // method returns, after the copy.
        using var sourceLock = source.LockFast(srcRectInSource, BitmapLockOptions.Read);
        deviceBitmap.CopyFromBitmapLock(validDstRect, sourceLock.Ref);
    }

    public static void CopyFromBitmap(this IDeviceBitmap deviceBitmap, IBitmap source)
    {
        RectInt32? srcRect = null;
        Point2Int32? dstOffset = null;
        deviceBitmap.CopyFromBitmap(dstOffset, source, srcRect);
    }

    public static unsafe void CopyFromRegion<TPixel>(
        this IDeviceBitmap deviceBitmap,
        Point2Int32? dstOffset,
        RegionPtr<TPixel> region)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(deviceBitmap);

        Point2Int32 dstOffset1 = dstOffset ?? Point2Int32.Zero;

        RectInt32 dstRectAsSource = new(dstOffset1, region.Size);

        var deviceBitmapSizeInt32 = deviceBitmap.PixelSize;
        // Same clipping as the bitmap copy, using the region's size; e.g. a 50x50 region at offset
        // (40,0) into a 64x64 bitmap copies into (40,0,24,50).
        var validDstRect = RectInt32.Intersect(dstRectAsSource, new(Point2Int32.Zero, deviceBitmapSizeInt32));

        deviceBitmap.CopyFromMemory(validDstRect, region.Ptr, region.Stride);
    }
}
