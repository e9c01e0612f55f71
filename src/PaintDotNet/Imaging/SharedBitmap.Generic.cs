/*
 * A typed layer over SharedBitmapBase that wraps a pixel buffer it does not allocate. Every
 * constructor funnels into one taking a keep-alive object, pointer, width, height, stride and DPI.
 * Locks, windows and clippers either return a new reference to this bitmap when the requested rect
 * equals the full bounds, or point into the same memory at an offset. In the window case, this
 * bitmap is passed along as the keep-alive object. Proxy requests for several base interfaces are
 * widened to ILockedBitmap<TPixel>.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal partial class SharedBitmap<TPixel>
        : SharedBitmapBase,
          ILockedBitmap<TPixel>,
          IBitmapCreateWindow<TPixel>,
          IBitmapSourceCreateClipper<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// The region's Owner becomes the keep-alive object. The null-forgiving operator only
        /// silences the compiler; a null owner is still passed on.
        /// </summary>
        public unsafe SharedBitmap(
            RegionPtr<TPixel> region,
            double dpiX = 96.0,
            double dpiY = 96.0)
            : this(region.Owner!, region.Ptr, region.Size, region.Stride, dpiX, dpiY)
        {
        }

        public unsafe SharedBitmap(
            object? keepAlive,
            TPixel* pBuffer,
            SizeInt32 size,
            int bufferStride,
            double dpiX = 96.0,
            double dpiY = 96.0)
            : this(keepAlive, pBuffer, size.width, size.height, bufferStride, dpiX, dpiY)
        {
        }

        public unsafe SharedBitmap(
            RefHandle<object?> keepAlive,
            TPixel* pBuffer,
            SizeInt32 size,
            int bufferStride,
            double dpiX = 96.0,
            double dpiY = 96.0)
            : this(keepAlive, pBuffer, size.width, size.height, bufferStride, dpiX, dpiY)
        {
        }

        private protected override IObjectRefProxy? TryCreateProxy(
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Any of these interface requests is served by creating a proxy for
            // ILockedBitmap<TPixel>, rather than for the interface that was asked for.
            if (interfaceType == typeof(IBitmapSource) ||
                interfaceType == typeof(IBitmapSource<TPixel>) ||
                interfaceType == typeof(IBitmapSource) ||
                interfaceType == typeof(IBitmap<TPixel>) ||
                interfaceType == typeof(ILockedBitmap))
            {
                return base.TryCreateProxy(typeof(ILockedBitmap<TPixel>), proxyOptions);
            }
            else
            {
                return base.TryCreateProxy(interfaceType, proxyOptions);
            }
        }

        unsafe TPixel* IBitmapLock<TPixel>.Buffer => (TPixel*)this.Buffer;

        public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            return (IBitmapLock<TPixel>)LockImpl(rect, lockOptions);
        }

        protected override sealed unsafe IBitmapLock LockImpl(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            RectInt32 bounds = new RectInt32(Point2Int32.Zero, Size);

            // A lock over the full bounds is just another reference to this bitmap, so no separate
            // lock object is created.
            if (rect == bounds)
            {
                return this.CreateRef<IBitmapLock<TPixel>>();
            }

            // A rect that extends past the bitmap even partly throws ArgumentException; an
            // in-bounds sub-rect falls through to build a lock.
            if (!bounds.Contains(rect))
            {
                ExceptionUtil.ThrowArgumentException();
            }

            int bufferStride = this.BufferStride;
            nuint bufferSize = BitmapUtil.GetBufferSize<TPixel>(rect.Size, bufferStride);

            // The lock starts at the rect's top-left pixel and keeps the parent's stride. With
            // 4-byte pixels, a stride of 400 and a rect at (10, 2), the offset is 2*400 + 10*4 =
            // 840 bytes. The long casts keep large rows times stride from overflowing int.
            return new SharedBitmapLock<TPixel>(
                this,
                rect.Size,
                (byte*)this.Buffer + ((long)rect.Y * bufferStride) + ((long)rect.X * sizeof(TPixel)),
                bufferStride,
                bufferSize);
        }

        private unsafe IBitmap<TPixel> CreateWindowImpl(RectInt32 rect)
        {
            if (rect == new RectInt32(Point2Int32.Zero, this.Size))
            {
                return this.CreateRef<IBitmap<TPixel>>();
            }
            else
            {
                // The window is sliced from a RegionPtr view of this bitmap's own buffer, with
                // this bitmap as the view's owner.
                RegionPtr<TPixel> this2 = new RegionPtr<TPixel>(this, (TPixel*)this.Buffer, this.Size, this.BufferStride);

                var windowRegion = this2.Slice(rect);

                // The window shares the parent's memory and stride, takes this bitmap as its
                // keep-alive object, and copies the parent's resolution.
                return new SharedBitmap<TPixel>(
                    this,
                    windowRegion.Ptr,
                    windowRegion.Size,
                    windowRegion.Stride,
                    this.Resolution.X,
                    this.Resolution.Y);
            }
        }

        IBitmap<TPixel> IBitmapCreateWindow<TPixel>.CreateWindow(RectInt32 rect)
        {
            return this.CreateWindowImpl(rect);
        }

        /// <summary>
        /// Clippers and windows use the same implementation, so a clipper is a bitmap over shared
        /// memory that is returned as a source.
        /// </summary>
        IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect)
        {
            return this.CreateWindowImpl(rect);
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }
    }
}
