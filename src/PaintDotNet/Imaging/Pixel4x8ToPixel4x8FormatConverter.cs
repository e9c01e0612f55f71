/*
 * Abstract base for converting between two four-channel 8-bit pixel types, for example different
 * channel orders or premultiplication, as set by TPolicy. The output has the same size as the
 * input. The pixel types are size-checked once per closed generic type, and each instance owns a
 * CopyPixelsBufferingSource over its input.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x8ToPixel4x8FormatConverter<TPixel4x8In, TPixel4x8Out, TPolicy>
        : BitmapSourceBase<TPixel4x8Out>,
          IBitmapSourceTransform<TPixel4x8In>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x8In : unmanaged, INaturalPixelInfo
        where TPixel4x8Out : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        static Pixel4x8ToPixel4x8FormatConverter()
        {
            // Unsafe.BitCast throws when sizes differ, so both pixel types must equal ColorBgra32
            // in size or type initialization fails; the cast values themselves are unused.
            Unsafe.BitCast<TPixel4x8In, ColorBgra32>(default(TPixel4x8In));
            Unsafe.BitCast<TPixel4x8Out, ColorBgra32>(default(TPixel4x8Out));
        }

        public Pixel4x8ToPixel4x8FormatConverter(IBitmapSource<TPixel4x8In> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x8In>(source);
            // After this call the instance is not finalized, so the buffering source is released
            // only by explicit disposal.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x8In> Source => this.source.Source;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
