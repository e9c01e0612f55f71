/*
 * Presents an 8-bit, four-channel source as a same-sized bitmap of 16-bit pixels, with the swizzle
 * and premultiply handling left to the policy type. The constructor wraps the source in a
 * copy-pixels buffer, which this class later disposes.
 */
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x8ToPixel4x16FormatConverter<TPixel4x8, TPixel4x16, TPolicy>
        : BitmapSourceBase<TPixel4x16>,
          IBitmapSourceTransform<TPixel4x8>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x8 : unmanaged, INaturalPixelInfo
        where TPixel4x16 : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        /// <summary>
        /// Buffers the 8-bit source, and the output size equals the source size.
        /// </summary>
        protected Pixel4x8ToPixel4x16FormatConverter(IBitmapSource<TPixel4x8> source)
            : base(source.Size)
        {
            // Pixel reads go through this wrapper instead of the caller's source.
            this.source = new CopyPixelsBufferingSource<TPixel4x8>(source);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the buffer before the base.
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Unwraps the buffer and returns the source it wraps, not the wrapper itself.
        /// </summary>
        public IBitmapSource<TPixel4x8> Source => this.source.Source;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // Calls through the non-interface interface access and the class's own CopyPixels
            // share one implementation.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
