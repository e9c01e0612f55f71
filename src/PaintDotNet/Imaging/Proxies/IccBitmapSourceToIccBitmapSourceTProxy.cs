/*
 * Presents an untyped IIccBitmapSource as an IIccBitmapSource<TPixel>. Size, resolution, pixel
 * format, color profile and context, palette and pixel copying are forwarded to the wrapped source
 * after checking that the proxy is not disposed. The only conversion happens in the typed
 * CreateClipper, which turns the untyped clipper from the inner source into an
 * IBitmapSource<TPixel>.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IccBitmapSourceToIccBitmapSourceTProxy<TPixel>
        : ObjectRefProxy<IIccBitmapSource>, IIccBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public SizeInt32 Size
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        public Vector2Double Resolution
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        public PixelFormat PixelFormat
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public IColorProfile ColorProfile
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorProfile;
            }
        }

        public IColorContext ColorContext
        {
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorContext;
            }
        }

        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            VerifyNotDisposed();

            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        { 
            // Goes through the public CopyPixels, which makes the disposal check.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
        public IPalette GetPalette()
        {
            VerifyNotDisposed();

            return InnerRef.GetPalette();
        }

        public IBitmapSource<TPixel> CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();

            var clipper = InnerRef.CreateClipper(rect);
            // If the clipper already implements the typed interface, it is returned through
            // TryCastOrTransferRef without being disposed here.
            IBitmapSource<TPixel>? typedClipper = clipper.TryCastOrTransferRef<IBitmapSource<TPixel>>();
            if (typedClipper != null)
            {
                return typedClipper;
            }
            else
            {
                // Otherwise it is wrapped in a typed proxy first and disposed only afterwards, so
                // the clipper is still live while the wrapper is built.
                typedClipper = new BitmapSourceToBitmapSourceTProxy<TPixel>(clipper);
                clipper.Dispose();
                return typedClipper;
            }
        }

        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();

            // The untyped path needs no conversion and returns the inner clipper directly.
            var clipper = InnerRef.CreateClipper(rect);
            return clipper;
        }
    }
}
