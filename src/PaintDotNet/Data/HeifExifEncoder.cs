/*
 * Writes EXIF for HEIF images under the "/ifd" root, and lets an EXIF color space be saved as a
 * color context only when it is sRGB.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class HeifExifEncoder
        : ExifEncoder
    {
        public HeifExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0, "/ifd")
        {
        }

        /// <summary>
        /// AdobeRgb, Uncalibrated and any other value return false.
        /// </summary>
        protected override bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace)
        {
            switch (colorSpace)
            {
                case ExifColorSpace.SRgb:
                    return true;

                case ExifColorSpace.AdobeRgb:
                case ExifColorSpace.Uncalibrated:
                default:
                    return false;
            }
        }
    }
}
