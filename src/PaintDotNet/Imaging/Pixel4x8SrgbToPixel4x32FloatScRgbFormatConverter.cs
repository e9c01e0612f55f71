/*
 * Abstract base converting four-channel 8-bit sRGB pixels to four-channel float scRGB output of
 * the same size. It also reports colour profiles for both sides: scRGB for the output, sRGB for
 * the source. Input is read through an owned CopyPixelsBufferingSource. The profiles and colour
 * context are created lazily on first access and released together on disposal.
 */
using System;
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter<TPixel4x8, TPixel4x32Float, TPolicy>
        : BitmapSourceBase<TPixel4x32Float>,
          IGammaConversionBitmapTransform<TPixel4x8, TPixel4x32Float>,
          IGammaConversionBitmapTransform,
          IBitmapSourceTransform,
          IBitmapSource,
          IIccBitmapSource,
          IBitmapSourceTransform<TPixel4x8>,
          IIccBitmapSource<TPixel4x32Float>,
          IBitmapSource<TPixel4x32Float>
        where TPixel4x8 : unmanaged, INaturalPixelInfo
        where TPixel4x32Float : unmanaged, INaturalPixelInfo
        where TPolicy : ISwizzlePremultiplyPolicy<TPolicy>
    {
        protected Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter(IBitmapSource<TPixel4x8> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixel4x8>(source);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);
            // The cached profile and context fields stay null until their properties are first
            // read. They are freed here alongside the buffering source, before base.Dispose.
            DisposableUtil.Free(ref this.colorProfile, disposing);
            DisposableUtil.Free(ref this.colorContext, disposing);
            DisposableUtil.Free(ref this.sourceColorProfile, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel4x8> Source => this.source.Source;

        /// <summary>
        /// The ??= creates the scRGB profile reference on first read and returns the same cached
        /// object after that.
        /// </summary>
        public IColorProfile ColorProfile => this.colorProfile ??= ColorProfiles.ScRgb.CreateRef();

        /// <summary>
        /// Reading this property also reads ColorProfile, so the first access can create both the
        /// scRGB profile and the context obtained from it.
        /// </summary>
        public IColorContext ColorContext => this.colorContext ??= this.ColorProfile.GetColorContext();

        public IColorProfile SourceColorProfile => this.sourceColorProfile ??= ColorProfiles.Srgb.CreateRef();

        /// <summary>
        /// The two swizzle flags are read from swizzleFlags: Item1 applies to input and Item2 to
        /// output.
        /// </summary>
        public bool SwizzleInputRgbToBgr => swizzleFlags.Item1;

        public bool SwizzleOutputBgrToRgb => swizzleFlags.Item2;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
