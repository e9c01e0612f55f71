/*
 * Wraps a typed IEffectInputBitmap<TPixel> so that locking, pixel copying, palette access and
 * metadata reads each check the proxy's disposed state before forwarding to the wrapped bitmap.
 * TPixel is limited to unmanaged INaturalPixelInfo types, matching the wrapped interface. The
 * non-generic IEffectInputBitmap.Lock is implemented explicitly and casts the wrapped object to
 * the non-generic interface, so that path returns the wrapped bitmap's untyped lock.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectInputBitmapProxy<TPixel>
        : ObjectRefProxy<IEffectInputBitmap<TPixel>>, IEffectInputBitmap<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectInputBitmapProxy(IEffectInputBitmap<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The typed lock is returned without a proxy around it, so the disposed check here covers
        /// only the call that takes the lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapLock<TPixel> Lock(RectInt32 rect)
        {
            VerifyNotDisposed();
            return InnerRef.Lock(rect);
        }

        public PaintDotNet.Imaging.IColorContext ColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorContext;
            }
        }

        /// <summary>
        /// The cast selects the wrapped bitmap's non-generic Lock, so callers using
        /// IEffectInputBitmap get an untyped IBitmapLock for the same rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        PaintDotNet.Imaging.IBitmapLock IEffectInputBitmap.Lock(RectInt32 rect)
        {
            VerifyNotDisposed();
            return ((IEffectInputBitmap)InnerRef).Lock(rect);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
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

        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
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

        /// <summary>
        /// The buffer pointer, stride, size and optional source rectangle reach the wrapped bitmap
        /// unchanged, and a null rectangle stays null. This proxy checks no bounds, so the buffer
        /// must suit whatever the wrapped bitmap writes.
        /// </summary>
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

        /// <summary>
        /// The explicit IBitmapSource version routes through the public CopyPixels, so the disposed
        /// check runs once, inside that method.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
