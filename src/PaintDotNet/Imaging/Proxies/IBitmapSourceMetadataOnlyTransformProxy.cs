/*
 * Proxy for a metadata-only bitmap source transform: it exposes the source being transformed plus
 * the pixel format, resolution, size, palette and pixel data of the result. Each is read from the
 * wrapped object after checking that the proxy is not disposed. The factory casts the incoming
 * reference and constructs the proxy, whose constructor checks the wrapped object in turn. No
 * value is cached, so every read reflects the wrapped object at call time.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IBitmapSourceMetadataOnlyTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapSourceMetadataOnlyTransformProxy((IBitmapSourceMetadataOnlyTransform)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapSourceMetadataOnlyTransformProxy
        : ObjectRefProxy<IBitmapSourceMetadataOnlyTransform>, IBitmapSourceMetadataOnlyTransform
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceMetadataOnlyTransformProxy(IBitmapSourceMetadataOnlyTransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IBitmapSource Source
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                // The source reference is returned directly, not wrapped in a proxy of its own.
                return InnerRef.Source;
            }
        }

        public PixelFormat PixelFormat
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                return InnerRef.PixelFormat;
            }
        }

        public Vector2Double Resolution
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                return InnerRef.Resolution;
            }
        }

        public SizeInt32 Size
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                return InnerRef.Size;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            VerifyNotDisposed();

            // srcRect travels by reference, and a null rectangle is handed to the inner object as
            // is, so its meaning is decided there.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <summary>
        /// The explicit IBitmapSource implementation routes through the public CopyPixels, so the
        /// disposal check runs once and callers through either view reach the same code.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();

            // The palette object is returned directly from the wrapped source.
            return InnerRef.GetPalette();
        }
    }
}
