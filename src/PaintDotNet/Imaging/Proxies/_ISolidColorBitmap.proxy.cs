/*
 * Wraps an ISolidColorBitmap<TPixel> reference in a proxy. Every member first calls
 * VerifyNotDisposed on the proxy, then forwards to InnerRef. The wrapped object is also checked
 * once in the constructor. Explicit implementations for IBitmap, IBitmapSource and IBitmapLock
 * cast InnerRef to that interface, so the inner object's own implementation of each is reached
 * rather than the generic one. Locks, palettes and buffer pointers are returned from the inner
 * object as they are, not wrapped in further proxies.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class ISolidColorBitmapProxy<TPixel>
        : ObjectRefProxy<ISolidColorBitmap<TPixel>>, ISolidColorBitmap<TPixel> where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBitmapProxy(ISolidColorBitmap<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object itself, not the proxy, so an already disposed object is
            // caught when it is wrapped.
            objectRef.VerifyNotDisposed();
        }

        public TPixel Color
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Color;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetColor(Span<byte> buffer)
        {
            VerifyNotDisposed();
            // The caller's span receives the colour bytes directly from the inner bitmap.
            InnerRef.GetColor(buffer);
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            VerifyNotDisposed();
            // The lock object comes straight from the inner bitmap and is owned by the caller.
            return InnerRef.Lock(rect, lockOptions);
        }

        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The setter forwards to the inner bitmap, so the new resolution is visible to
                // every holder of that object.
                InnerRef.Resolution = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            VerifyNotDisposed();
            // The cast selects the non-generic Lock, which returns an untyped IBitmapLock.
            return ((IBitmap)InnerRef).Lock(rect, lockOptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette palette)
        {
            VerifyNotDisposed();
            InnerRef.SetPalette(palette);
        }

        PixelFormat IBitmapSource.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Reaches the inner object's IBitmapSource implementation, which may differ from
                // its public PixelFormat.
                return ((IBitmapSource)InnerRef).PixelFormat;
            }
        }

        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).Resolution;
            }
        }

        SizeInt32 IBitmapSource.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            VerifyNotDisposed();
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }

        public unsafe TPixel* Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Typed pointer into the inner bitmap's memory; the disposal check covers only the
                // moment it is read.
                return InnerRef.Buffer;
            }
        }

        unsafe void* IBitmapLock.Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Same buffer exposed as an untyped pointer for IBitmapLock callers.
                return ((IBitmapLock)InnerRef).Buffer;
            }
        }

        public nuint BufferSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferSize;
            }
        }

        public int BufferStride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferStride;
            }
        }

        PixelFormat IBitmapLock.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapLock)InnerRef).PixelFormat;
            }
        }

        SizeInt32 IBitmapLock.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapLock)InnerRef).Size;
            }
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // Goes through the public CopyPixels, so the disposal check runs once and the inner
            // call is the same.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
