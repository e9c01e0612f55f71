/*
 * Abstract base for converters from one four-channel pixel type with 16-bit channels (by name) to
 * another. The output has the same size as the input. Input is read through a
 * CopyPixelsBufferingSource that the converter creates and owns. Swizzle and premultiply behaviour
 * is bound by TPolicy, a type argument fixed per closed generic type rather than an object passed
 * in.
 */
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x16ToPixel4x16FormatConverter<TPixel4x16In, TPixel4x16Out, TPolicy>
        : BitmapSourceBase<TPixel4x16Out>,
          IBitmapSourceTransform<TPixel4x16In>,
          IBitmapSourceTransform,
          IBitmapSource
        where TPixel4x16In : unmanaged, INaturalPixelInfo
        where TPixel4x16Out : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        protected Pixel4x16ToPixel4x16FormatConverter(IBitmapSource<TPixel4x16In> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x16In>(source);
        }

        protected override void Dispose(bool disposing)
        {
            // The buffering wrapper is released before base.Dispose, so the base class tears down
            // its own state last.
            DisposableExtensions.Dispose(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x16In> Source => this.source.Source;

        /// <summary>
        /// Untyped callers are forwarded to this class's own CopyPixels with unchanged arguments,
        /// so both interfaces read pixels by the same path.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
