/*
 * Abstract base for converting a four-channel 16-bit pixel source into a four-channel 32-bit float
 * output of the same size. The static constructor checks the pixel type sizes first, then each
 * instance reads its input through a CopyPixelsBufferingSource it owns. Swizzle and premultiply
 * behaviour is fixed by the TPolicy type argument.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixel4x16, TPixel4x32Float, TPolicy>
        : BitmapSourceBase<TPixel4x32Float>,
          IBitmapSourceTransform<TPixel4x16>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x16 : unmanaged, INaturalPixelInfo
        where TPixel4x32Float : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        static Pixel4x16ToPixel4x32FloatPrecisionConverter()
        {
            // Unsafe.BitCast throws when the two types differ in size, so the type initializer
            // fails unless TPixel4x16 matches ColorRgba64 and TPixel4x32Float matches
            // ColorRgba128Float; the cast results are discarded.
            Unsafe.BitCast<TPixel4x16, ColorRgba64>(default(TPixel4x16));
            Unsafe.BitCast<TPixel4x32Float, ColorRgba128Float>(default(TPixel4x32Float));
        }

        public Pixel4x16ToPixel4x32FloatPrecisionConverter(IBitmapSource<TPixel4x16> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x16>(source);
            // This takes the instance off the finalization queue, so Dispose(false) never runs
            // from a finalizer for it.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x16> Source => this.source.Source;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
