/*
 * Abstract base for narrowing a four-channel 16-bit pixel source to a four-channel 8-bit output of
 * the same size. Input is read through a CopyPixelsBufferingSource the converter owns and
 * disposes. Channel order and premultiply handling come from the TPolicy type argument.
 */
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x16ToPixel4x8FormatConverter<TPixel4x16, TPixel4x8, TPolicy>
        : BitmapSourceBase<TPixel4x8>,
          IBitmapSourceTransform<TPixel4x16>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x16 : unmanaged, INaturalPixelInfo
        where TPixel4x8 : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        protected Pixel4x16ToPixel4x8FormatConverter(IBitmapSource<TPixel4x16> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x16>(source);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x16> Source => this.source.Source;

        /// <summary>
        /// The explicit untyped entry point forwards to the class's own CopyPixels with unchanged
        /// arguments.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
