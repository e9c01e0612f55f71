/*
 * The non-generic counterpart of the typed clipboard image proxy. The factory casts an object ref
 * to IClipboardImage and wraps it, and the proxy forwards color context, locking, pixel format,
 * resolution, size, pixel copying and palette to the wrapped image. Every member first verifies
 * that the proxy is not disposed, and the constructor verifies the wrapped image, so neither a
 * disposed proxy nor a target that was already disposed at construction is used.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard.Proxies
{
    internal sealed class IClipboardImageProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef does not implement IClipboardImage.
            return new IClipboardImageProxy((IClipboardImage)objectRef, proxyOptions);
        }
    }

    internal sealed class IClipboardImageProxy
        : ObjectRefProxy<IClipboardImage>
        , IClipboardImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IClipboardImageProxy(IClipboardImage objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped image rather than the proxy, which has only just been
            // constructed.
            objectRef.VerifyNotDisposed();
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock Lock()
        {
            VerifyNotDisposed();
            return InnerRef.Lock();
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
            // The pointer, stride and size go to the inner image unchanged; the proxy does no
            // bounds checking.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }

        /// <summary>
        /// Forwards through IInternalImpl after the disposal check, like every other member.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
