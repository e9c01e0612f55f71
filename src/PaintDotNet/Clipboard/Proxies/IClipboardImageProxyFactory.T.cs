/*
 * Pairs a factory with a proxy for IClipboardImage<TPixel>: the factory casts a generic object ref
 * to the typed interface and wraps it, and the proxy forwards each member to the wrapped image.
 * Every forwarded member first checks that the proxy itself is not disposed, so a disposed proxy
 * stops at that check instead of reaching the target. The constructor checks the wrapped image
 * instead, so a proxy is not built over an image that is already disposed.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard.Proxies
{
    internal sealed class IClipboardImageProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef is not an IClipboardImage<TPixel>
            // for this exact TPixel, so this factory suits only refs of the matching pixel type.
            return new IClipboardImageProxy<TPixel>((IClipboardImage<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed class IClipboardImageProxy<TPixel>
        : ObjectRefProxy<IClipboardImage<TPixel>>
        , IClipboardImage<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IClipboardImageProxy(IClipboardImage<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock<TPixel> Lock()
        {
            VerifyNotDisposed();
            return InnerRef.Lock();
        }

        public IColorContext ColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorContext;
            }
        }

        /// <summary>
        /// Explicit implementation of the non-generic Lock: the inner ref is cast to
        /// IClipboardImage so its own non-generic Lock runs, not the typed Lock above, and the
        /// caller gets an untyped IBitmapLock.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapLock IClipboardImage.Lock()
        {
            VerifyNotDisposed();
            return ((IClipboardImage)InnerRef).Lock();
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            VerifyNotDisposed();
            // The pointer, stride, size and optional rectangle go to the inner image unchanged;
            // the proxy does no bounds checking of its own.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }
    }
}
