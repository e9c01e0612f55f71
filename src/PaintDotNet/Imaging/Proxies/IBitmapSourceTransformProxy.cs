/*
 * Proxy for a general bitmap source transform: the factory casts the object reference to
 * IBitmapSourceTransform and constructs the proxy. The proxy reads the transform's source,
 * metadata, palette and pixels from the wrapped object after checking its own disposal state. The
 * constructor additionally checks that the wrapped object is live when the proxy is made. Results
 * are returned as the wrapped object gives them, with no caching or wrapping.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IBitmapSourceTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapSourceTransformProxy((IBitmapSourceTransform)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapSourceTransformProxy
        : ObjectRefProxy<IBitmapSourceTransform>, IBitmapSourceTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceTransformProxy(IBitmapSourceTransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IBitmapSource Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                // The upstream source comes straight from the wrapped transform and is not proxied
                // here.
                return InnerRef.Source;
            }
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

            // All four arguments are forwarded untouched; the proxy does no validation of the
            // buffer, stride or size.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // Routes the explicit IBitmapSource implementation to the public method, so both share
            // one disposal check and one call path.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();

            return InnerRef.GetPalette();
        }
    }
}
