/*
 * Proxies the non-generic IEffectInputBitmap: each member verifies that the proxy is not disposed
 * and then forwards to the wrapped bitmap. The same file holds
 * IEffectInputBitmapProxyFactory<TPixel>, which builds the typed proxy rather than this one. The
 * non-generic proxy is built by the separate IEffectInputBitmapProxyFactory.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectInputBitmapProxy
        : ObjectRefProxy<IEffectInputBitmap>, IEffectInputBitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectInputBitmapProxy(IEffectInputBitmap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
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
        /// It returns the wrapped bitmap's untyped lock without a proxy. Releasing the lock is left
        /// to whoever receives it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock Lock(RectInt32 rect)
        {
            VerifyNotDisposed();
            return InnerRef.Lock(rect);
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
        /// The arguments are forwarded untouched, so the rectangle, stride and buffer size are
        /// checked, if at all, by the wrapped bitmap.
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
        /// It goes through the public CopyPixels, so both entry points share one disposed check.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// One factory exists per pixel type, and it only ever produces the typed
    /// IEffectInputBitmapProxy&lt;TPixel&gt;.
    /// </summary>
    internal sealed class IEffectInputBitmapProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // TPixel is a value type, so no variance applies. The object must implement
            // IEffectInputBitmap<TPixel> for exactly this TPixel, or the cast throws
            // InvalidCastException.
            return new IEffectInputBitmapProxy<TPixel>((IEffectInputBitmap<TPixel>)objectRef, proxyOptions);
        }
    }
}
