/*
 * Copies pixels into a device bitmap, either from an already locked bitmap or from a bitmap or
 * surface region placed at a destination offset. The bitmap and surface paths both work out a
 * destination rectangle the size of the source region and clip it to the device bitmap's pixel
 * size. They then pass a pointer and stride to the device bitmap's CopyFromMemory. The bitmap path
 * gets that pointer from a read lock, and the surface path computes it from the surface's own
 * memory.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D
{
    public static class DeviceBitmapExtensions
    {
        /// <summary>
        /// Forwards the lock's start pointer and row stride unchanged, so the lock must cover the
        /// pixels that belong at the top-left of dstRect.
        /// </summary>
        public static void CopyFromBitmapLock(this IDeviceBitmap deviceBitmap, RectInt32? dstRect, IBitmapLock src)
        {
            deviceBitmap.CopyFromMemory(dstRect, src.Scan0, src.Stride);
        }

        public static void CopyFromBitmap(this IDeviceBitmap deviceBitmap, Point2Int32? dstOffset, IBitmap src, RectInt32? srcRect)
        {
            Point2Int32 dstOffset2 = dstOffset ?? Point2Int32.Zero;
            RectInt32 srcRect2 = srcRect ?? src.Bounds();
            RectInt32 dstRect = new RectInt32(dstOffset2, srcRect2.Size);
            // For example, offset (10,20) and a 100x50 source on a 64x64 device bitmap give
            // dstRect (10,20,100,50), clipped to (10,20,54,44).
            RectInt32 dstRectClipped = RectInt32.Intersect(dstRect, new RectInt32(Point2Int32.Zero, deviceBitmap.PixelSize));

            // The lock is released when the using block ends, so the copy has to finish inside it.
            using (IBitmapLock bitmapLock = src.Lock(srcRect2, BitmapLockOptions.Read))
            {
                deviceBitmap.CopyFromBitmapLock(dstRectClipped, bitmapLock);
            }
        }

        public static void CopyFromSurface<TPixel>(this IDeviceBitmap deviceBitmap, Point2Int32? dstOffset, ISurface<TPixel> src, RectInt32? srcRect)
            where TPixel : struct, INaturalPixelInfo
        {
            Point2Int32 dstOffset2 = dstOffset ?? Point2Int32.Zero;
            RectInt32 srcRect2 = srcRect ?? src.Bounds();
            RectInt32 dstRect = new RectInt32(dstOffset2, srcRect2.Size);
            RectInt32 dstRectClipped = RectInt32.Intersect(dstRect, new RectInt32(Point2Int32.Zero, deviceBitmap.PixelSize));
            // Copies from the surface's memory starting at the source rectangle's origin, using the
            // surface's stride.
            deviceBitmap.CopyFromMemory(dstRectClipped, src.Scan0 + ((srcRect2.Y * src.Stride) + (srcRect2.X * Unsafe.SizeOf<TPixel>())), src.Stride);
        }
    }
}
