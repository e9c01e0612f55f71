/*
 * Copies a device context handler's buffer into a bitmap. The IBitmap overload holds a write lock
 * for the length of the call and hands it to the lock overload, which passes the handler the pixel
 * format, buffer, width, height and stride.
 */
using PaintDotNet.Imaging;


namespace PaintDotNet.Direct2D1
{
    internal static class DeviceContextHandlerExtensions
    {
        public static void CopyFromBuffer(
            this IDeviceContextHandler dcHandler,
            IBitmap dst)
        {
            // The using declaration releases the write lock when the method returns, after the
            // handler has finished writing.
            using var dstLock = dst.Lock(BitmapLockOptions.Write);
            CopyFromBuffer(dcHandler, dstLock);
        }

        public static unsafe void CopyFromBuffer(
            this IDeviceContextHandler dcHandler,
            IBitmapLock dstLock)
        {
            var size = dstLock.Size;

            dcHandler.CopyFromBuffer(
                dstLock.PixelFormat,
                dstLock.Buffer,
                size.Width,
                size.Height,
                dstLock.BufferStride);
        }
    }
}
