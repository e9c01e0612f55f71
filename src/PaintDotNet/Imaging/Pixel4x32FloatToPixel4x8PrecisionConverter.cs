/*
 * Abstract base for reducing four-channel 32-bit float pixels to a four-channel 8-bit output of
 * the same size. The static constructor rejects pixel types of the wrong size. Each instance then
 * reads input through a CopyPixelsBufferingSource that it owns and releases on disposal.
 */
using System;
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x32FloatToPixel4x8PrecisionConverter<TPixel4x32Float, TPixel4x8, TPolicy>
        : BitmapSourceBase<TPixel4x8>,
          IBitmapSourceTransform<TPixel4x32Float>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x32Float : unmanaged, INaturalPixelInfo
        where TPixel4x8 : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        static unsafe Pixel4x32FloatToPixel4x8PrecisionConverter()
        {
            // Sizes are compared against ColorRgba128Float and ColorBgra32 once per closed generic
            // type. A mismatch throws InternalErrorException from the type initializer, so any
            // attempt to use that instantiation fails with TypeInitializationException.
            if (sizeof(TPixel4x32Float) != sizeof(ColorRgba128Float))
            {
                throw new InternalErrorException(typeof(TPixel4x32Float).FullName + " is not the same size as ColorRgba128Float");
            }

            if (sizeof(TPixel4x8) != sizeof(ColorBgra32))
            {
                throw new InternalErrorException(typeof(TPixel4x8).FullName + " is not the same size as ColorBgra32");
            }
        }

        protected Pixel4x32FloatToPixel4x8PrecisionConverter(IBitmapSource<TPixel4x32Float> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x32Float>(source);
            // Because finalization is suppressed here, the disposing == false path of Dispose is
            // not reached through a finalizer.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x32Float> Source => this.source.Source;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
