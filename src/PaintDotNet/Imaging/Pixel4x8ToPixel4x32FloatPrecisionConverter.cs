/*
 * Abstract base for widening four-channel 8-bit pixels to a four-channel 32-bit float output of
 * the same size. The static constructor validates pixel type sizes. Each instance owns a
 * CopyPixelsBufferingSource over its input and forwards untyped copy requests to its typed path.
 */
using System;
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixel4x8, TPixel4x32Float, TPolicy>
        : BitmapSourceBase<TPixel4x32Float>,
          IBitmapSourceTransform<TPixel4x8>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x8 : unmanaged, INaturalPixelInfo
        where TPixel4x32Float : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        static unsafe Pixel4x8ToPixel4x32FloatPrecisionConverter()
        {
            // The input type must match ColorBgra32 and the output type ColorRgba128Float in size.
            // Any mismatch throws InternalErrorException during type initialization, naming the
            // offending type, so the class cannot be instantiated with that pairing.
            if (sizeof(TPixel4x8) != sizeof(ColorBgra32))
            {
                throw new InternalErrorException(typeof(TPixel4x8).FullName + " is not the same size as ColorBgra32");
            }

            if (sizeof(TPixel4x32Float) != sizeof(ColorRgba128Float))
            {
                throw new InternalErrorException(typeof(TPixel4x32Float).FullName + " is not the same size as ColorRgba128Float");
            }
        }

        protected Pixel4x8ToPixel4x32FloatPrecisionConverter(IBitmapSource<TPixel4x8> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x8>(source);
            // Suppressing finalization means disposal of the buffering source relies on an
            // explicit Dispose call.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x8> Source => this.source.Source;

        /// <summary>
        /// Calls through the untyped interface are forwarded unchanged to the class's own
        /// CopyPixels.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
