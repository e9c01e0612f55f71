/*
 * Exif encoder for JPEG XR that passes the query path "/ifd" to the base ExifEncoder and allows
 * only the sRGB and Adobe RGB Exif color spaces to be saved as a color context.
 */
using PaintDotNet.Imaging;
#nullable enable

namespace PaintDotNet.Data
{
    internal sealed class JpegXRExifEncoder
        : ExifEncoder
    {
        public JpegXRExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0, "/ifd")
        {
        }

        protected override bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace)
        {
            return colorSpace is ExifColorSpace.sRGB or ExifColorSpace.AdobeRgb;
        }
    }
}
