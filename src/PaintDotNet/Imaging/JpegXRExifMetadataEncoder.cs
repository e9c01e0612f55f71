/*
 * Writes EXIF metadata for JPEG XR frames through the shared ExifMetadataEncoder base, rooted at
 * the "/ifd" query path. It also tells the base which EXIF color spaces may be stored as a frame
 * color context.
 */
namespace PaintDotNet.Imaging
{
    /// <inheritdoc cref='ExifMetadataEncoder'/>
    internal sealed class JpegXRExifMetadataEncoder
        : ExifMetadataEncoder
    {
        /// <inheritdoc/>
        public JpegXRExifMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
            : base(
                  target,
                  frame0,
                  "/ifd")
        {
        }

        /// <inheritdoc/>
        protected override bool CanSaveExifColorSpaceAsColorContext(
            ExifColorSpace colorSpace)
        {
            // Only sRGB and Adobe RGB count as saveable color contexts; Uncalibrated and any
            // unlisted value fall through to false.
            switch (colorSpace)
            {
                case ExifColorSpace.SRgb:
                case ExifColorSpace.AdobeRgb:
                    return true;

                case ExifColorSpace.Uncalibrated:
                default:
                    return false;
            }
        }
    }
}
