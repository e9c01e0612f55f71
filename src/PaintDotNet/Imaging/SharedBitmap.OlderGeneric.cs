/*
 * Typed layer over SharedBitmap for an unmanaged pixel type. The constructors split a SizeInt32
 * into width and height and forward to the other constructors, one set with and one without an
 * explicit factory. Lock hides the base Lock and returns a lock typed to TPixel, using the base
 * lock as-is when it already has that type. Otherwise it wraps the base lock in a proxy that takes
 * it over.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal partial class SharedBitmap<TPixel>
        : SharedBitmap,
          IBitmap<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public unsafe SharedBitmap(
            object keepAlive,
            SizeInt32 size,
            TPixel* pBuffer,
            int bufferStride,
            double dpiX = 96.0,
            double dpiY = 96.0)
            : this(keepAlive, size.width, size.height, pBuffer, bufferStride, dpiX, dpiY)
        {
        }

        internal unsafe SharedBitmap(
            IImagingFactory factory,
            object keepAlive,
            SizeInt32 size,
            TPixel* pBuffer,
            int bufferStride,
            double dpiX = 96.0,
            double dpiY = 96.0)
            : this(factory, keepAlive, size.width, size.height, pBuffer, bufferStride, dpiX, dpiY)
        {
        }

        public new IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            var bitmapLock = base.Lock(rect, lockOptions);

            if (bitmapLock is IBitmapLock<TPixel> typedBitmapLock)
            {
                return typedBitmapLock;
            }
            else
            {
                // The DisposeInnerRef and OwnsInnerRef flags hand the untyped lock to the proxy,
                // so the caller disposes only the returned wrapper.
                return new SharedBitmapLock(bitmapLock, ObjectRefProxyOptions.DisposeInnerRef | ObjectRefProxyOptions.OwnsInnerRef);
            }
        }

        /// <summary>
        /// Declares nothing of its own; BitmapLockProxy has to supply every member of
        /// IBitmapLock&lt;TPixel&gt;.
        /// </summary>
        private sealed class SharedBitmapLock : BitmapLockProxy, IBitmapLock<TPixel>
        {
            public SharedBitmapLock(IBitmapLock innerRef, ObjectRefProxyOptions proxyOptions)
                : base(innerRef, proxyOptions)
            {
            }
        }
    }
}
