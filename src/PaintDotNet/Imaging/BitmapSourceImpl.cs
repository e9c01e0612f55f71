/*
 * Non-generic base for bitmap sources, where subclasses provide size, resolution, pixel format,
 * palette and pixel copying. The nested Proxy<TPixel> exposes an instance as the typed
 * IBitmapSource<TPixel>: every member forwards unchanged to InnerRef, the wrapped
 * BitmapSourceImpl, so the proxy keeps no pixel state of its own.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class BitmapSourceImpl
        : RefTrackedObject
        , IBitmapSource
    {
        private sealed partial class Proxy<
            TPixel
            >
            : ObjectRefProxy<
              BitmapSourceImpl
              >
            , IBitmapSource<TPixel>
            where TPixel : unmanaged, INaturalPixelInfo
        {
            public SizeInt32 Size => InnerRef.Size;

            public Vector2Double Resolution => InnerRef.Resolution;

            public PixelFormat PixelFormat => InnerRef.PixelFormat;

            public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
            {
                InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
            }

            public IPalette GetPalette()
            {
                return InnerRef.GetPalette();
            }

            /// <summary>
            /// The non-generic interface call is routed to the public CopyPixels above, so both
            /// interface views share one forwarding path.
            /// </summary>
            unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
            {
                this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
            }
        }

        public abstract SizeInt32 Size { get; }

        public abstract Vector2Double Resolution { get; }

        public abstract PixelFormat PixelFormat { get; }

        public abstract unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);

        public abstract IPalette GetPalette();
    }
}
