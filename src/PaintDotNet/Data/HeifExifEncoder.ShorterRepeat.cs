/*
 * Writes HEIF EXIF under the '/ifd' root, and lets only sRGB EXIF color spaces become color
 * contexts; other color spaces stay ordinary tags.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal sealed class HeifExifEncoder
    : ExifEncoder
{
    public HeifExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        : base(target, frame0, "/ifd")
    {
    }

    protected override bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace)
    {
        return colorSpace switch
        {
            ExifColorSpace.SRgb => true,
            _ => false
        };
    }
}
