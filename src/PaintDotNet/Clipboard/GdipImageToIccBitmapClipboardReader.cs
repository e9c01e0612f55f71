/*
 * Adapts a reader of GDI+ images into a reader of ICC bitmap sources tagged with the sRGB profile.
 * Every read goes through the indirect path. The image is wrapped as a Bgra32 source and
 * optionally passed through the dishonest-alpha detector. It is then given the sRGB profile and
 * handed to the callback while the inner reader still holds the image.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using System;
using System.Drawing;

namespace PaintDotNet.Clipboard
{
    internal sealed class GdipImageToIccBitmapClipboardReader
        : ClipboardReader<IIccBitmapSource>
    {
        private readonly IClipboardReader<Image> reader;
        private readonly bool detectDishonestRgb32Alpha;

        public GdipImageToIccBitmapClipboardReader(IClipboardReader<Image> reader, bool detectDishonestRgb32Alpha)
        {
            this.reader = reader.IsNotNull(nameof(reader));
            this.detectDishonestRgb32Alpha = detectDishonestRgb32Alpha;
        }

        #region ClipboardReader<IIccBitmapSource>
        protected override bool OnIsDataMaybeAvailable()
        {
            return this.reader.IsDataMaybeAvailable();
        }

        protected override IIccBitmapSource? OnMaybeGetDataT()
        {
            // The source is disposed once the callback returns, so the direct read takes a new
            // reference inside the callback; the caller owns that reference.
            if (!this.TryGetDataIndirect<IIccBitmapSource>(iccBitmapSource => iccBitmapSource?.CreateRef()!, out IIccBitmapSource iccSource))
            {
                return null;
            }

            return iccSource;
        }

        protected override bool OnTryGetDataIndirect<TResult>(
            Func<IIccBitmapSource?, TResult> callback,
            out TResult result)
        {
            return this.reader.TryGetDataIndirect(
                image =>
                {
                    using var source = new GdipImageBitmapSourceAdapter(
                        image,
                        PixelFormats.Bgra32);
                    IBitmapSource wrappedSource;

                    // The alpha check applies only to Format32bppRgb images, and only when the
                    // flag is set. Every other image gets a plain new reference, so the using
                    // block below disposes either choice the same way.
                    if (!this.detectDishonestRgb32Alpha || image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                    {
                        wrappedSource = source.CreateRef();
                    }
                    else
                    {
                        wrappedSource = new DetectDishonestRgb32AlphaBitmapSource(source);
                    }

                    using (wrappedSource)
                    using (var iccSource = IccBitmapSource.Create(wrappedSource, ColorProfiles.Srgb))
                    {
                        return callback(iccSource);
                    }
                },
                out result);
        }
        #endregion
    }
}
