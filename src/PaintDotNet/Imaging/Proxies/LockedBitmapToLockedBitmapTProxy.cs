/*
 * Presents an untyped ILockedBitmap as an ILockedBitmap<TPixel>. Every member is an explicit
 * interface implementation that checks the proxy is not disposed and then forwards to the wrapped
 * bitmap. Each casts InnerRef to the interface that declares the member, so the matching inner
 * implementation runs. Typed results are produced in three ways: the buffer pointer is
 * reinterpreted as TPixel*, Lock wraps the inner lock in a typed proxy when it is not already
 * typed, and CreateWindow and CreateClipper convert their results with CastOrTransferRef.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class LockedBitmapToLockedBitmapTProxy<TPixel>
        : ObjectRefProxy<ILockedBitmap>, ILockedBitmap<TPixel>
          where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// PixelFormat, Size and Resolution are declared on several interfaces, so each declaration
        /// gets its own explicit implementation. Each one forwards to the same-named member of that
        /// interface on the inner object.
        /// </summary>
        PixelFormat ILockedBitmap.PixelFormat
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        PixelFormat IBitmapSource.PixelFormat
        {
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).PixelFormat;
            }
        }

        PixelFormat IBitmapLock.PixelFormat
        {
            get
            {
                VerifyNotDisposed();
                return ((IBitmapLock)InnerRef).PixelFormat;
            }
        }

        SizeInt32 ILockedBitmap.Size
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        SizeInt32 IBitmapSource.Size
        {
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).Size;
            }
        }

        SizeInt32 IBitmapLock.Size
        {
            get
            {
                VerifyNotDisposed();
                return ((IBitmapLock)InnerRef).Size;
            }
        }

        Vector2Double IBitmap.Resolution
        {
            get
            {
                VerifyNotDisposed();
                return ((IBitmap)InnerRef).Resolution;
            }
            // The setter writes through to the wrapped bitmap; the proxy keeps no copy of the
            // resolution.
            set
            {
                VerifyNotDisposed();
                ((IBitmap)InnerRef).Resolution = value;
            }
        }

        Vector2Double IBitmapSource.Resolution
        {
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).Resolution;
            }
        }

        unsafe TPixel* IBitmapLock<TPixel>.Buffer
        {
            get
            {
                VerifyNotDisposed();
                // Same address as the untyped Buffer, only typed as TPixel*, so pointer arithmetic
                // by callers steps in units of TPixel.
                return (TPixel*)InnerRef.Buffer;
            }
        }

        unsafe void* IBitmapLock.Buffer
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.Buffer;
            }
        }

        int IBitmapLock.BufferStride
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferStride;
            }
        }

        nuint IBitmapLock.BufferSize
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferSize;
            }
        }

        IPalette IBitmapSource.GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            VerifyNotDisposed();
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        IBitmapLock<TPixel> IBitmap<TPixel>.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            VerifyNotDisposed();
            var lockRef = InnerRef.Lock(rect, lockOptions);
            // When the inner lock already implements IBitmapLock<TPixel>, it is returned as is.
            // Otherwise a typed lock proxy is built around it, and the untyped reference is
            // disposed only after the proxy exists.
            IBitmapLock<TPixel>? typedLockRef = lockRef.TryCastOrTransferRef<IBitmapLock<TPixel>>();
            if (typedLockRef != null)
            {
                return typedLockRef;
            }
            else
            {
                typedLockRef = new BitmapLockToBitmapLockTProxy<TPixel>(lockRef);
                lockRef.Dispose();
                return typedLockRef;
            }
        }

        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            VerifyNotDisposed();
            // The untyped Lock needs no conversion and returns the inner lock directly.
            return InnerRef.Lock(rect, lockOptions);
        }

        void IBitmap.SetPalette(IPalette palette)
        {
            VerifyNotDisposed();
            InnerRef.SetPalette(palette);
        }

        IBitmap<TPixel> IBitmapCreateWindow<TPixel>.CreateWindow(RectInt32 rect)
        {
            VerifyNotDisposed();
            // Unlike Lock, there is no wrapping fallback: the inner window is converted with
            // CastOrTransferRef alone.
            return InnerRef.CreateWindow(rect).CastOrTransferRef<IBitmap<TPixel>>();
        }

        IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
        {
            VerifyNotDisposed();
            return InnerRef.CreateWindow(rect);
        }

        IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();
            // Same conversion as CreateWindow, applied to the inner clipper.
            return InnerRef.CreateClipper(rect).CastOrTransferRef<IBitmapSource<TPixel>>();
        }

        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();
            return InnerRef.CreateClipper(rect);
        }
    }
}
