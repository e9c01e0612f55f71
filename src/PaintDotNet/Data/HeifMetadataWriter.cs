/*
 * Writes HEIF EXIF metadata under the root path "/ifd" and stores an EXIF color space as a frame
 * color context only when it is sRGB. Other color spaces are written as EXIF tags.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class HeifMetadataWriter
        : ExifMetadataWriter
    {
        public HeifMetadataWriter(IBitmapEncoder encoder, IBitmapFrameEncode frame0)
            : base(encoder, frame0, "/ifd")
        {
        }

        protected override bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace)
        {
            return colorSpace switch
            {
                ExifColorSpace.Srgb => true,
                ExifColorSpace.AdobeRgb => false,
                _ => false
            };
        }
    }
}
