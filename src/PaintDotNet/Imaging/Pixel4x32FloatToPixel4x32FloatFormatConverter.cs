/*
 * Abstract base for converting between two four-channel 32-bit float pixel types of equal size,
 * for example to reorder channels or change premultiplication under TPolicy. A static size check
 * runs before any instance exists. Each instance owns a CopyPixelsBufferingSource over its input.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x32FloatToPixel4x32FloatFormatConverter<TPixel4x32FloatIn, TPixel4x32FloatOut, TPolicy>
        : BitmapSourceBase<TPixel4x32FloatOut>,
          IBitmapSourceTransform<TPixel4x32FloatIn>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x32FloatIn : unmanaged, INaturalPixelInfo
        where TPixel4x32FloatOut : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        static Pixel4x32FloatToPixel4x32FloatFormatConverter()
        {
            // Both pixel types must be exactly the size of Vector4, which is 16 bytes. Otherwise
            // Unsafe.BitCast throws, first use of the closed type fails with
            // TypeInitializationException, and the cast values are discarded.
            Unsafe.BitCast<TPixel4x32FloatIn, Vector4>(default(TPixel4x32FloatIn));
            Unsafe.BitCast<TPixel4x32FloatOut, Vector4>(default(TPixel4x32FloatOut));
        }

        protected Pixel4x32FloatToPixel4x32FloatFormatConverter(IBitmapSource<TPixel4x32FloatIn> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x32FloatIn>(source);
            // With the instance removed from the finalization queue, cleanup happens only through
            // an explicit Dispose call.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x32FloatIn> Source => this.source.Source;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
