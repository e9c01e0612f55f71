/*
 * Typed-pixel version of the metadata-only transform proxy: the factory casts to
 * IBitmapSourceMetadataOnlyTransform<TPixel>. The proxy forwards every property and call to the
 * wrapped transform after checking its own disposal state. The typed Source property returns the
 * typed source, while the explicit IBitmapSourceTransform.Source returns the untyped view for
 * callers of the base interface. Both CopyPixels entry points end in the same public method.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IBitmapSourceMetadataOnlyTransformProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapSourceMetadataOnlyTransformProxy<TPixel>((IBitmapSourceMetadataOnlyTransform<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapSourceMetadataOnlyTransformProxy<TPixel>
        : ObjectRefProxy<IBitmapSourceMetadataOnlyTransform<TPixel>>, IBitmapSourceMetadataOnlyTransform<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceMetadataOnlyTransformProxy(IBitmapSourceMetadataOnlyTransform<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IBitmapSource<TPixel> Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                return InnerRef.Source;
            }
        }

        /// <summary>
        /// Explicit base-interface Source, for callers that hold the proxy as an
        /// IBitmapSourceTransform.
        /// </summary>
        IBitmapSource IBitmapSourceTransform.Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                // The cast picks the inner object's untyped Source; InnerRef.Source alone would
                // resolve to the typed property.
                return ((IBitmapSourceTransform)InnerRef).Source;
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

            // The buffer is written by the inner object; pBuffer, bufferStride and bufferSize are
            // forwarded untouched, so the proxy adds no size or stride checks.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // No disposal check here, because the public CopyPixels it calls makes one.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();

            // Returns the wrapped object's palette without wrapping it.
            return InnerRef.GetPalette();
        }
    }
}
