/*
 * Writes Exif into HEIF under the query root "/ifd". Only the sRGB Exif color space may be saved
 * as a color context; every other color space gets false.
 */
using System.Runtime.InteropServices;

#pragma warning disable CS1734 // XML comment has a typeparamref tag for 'XYZ', but there is no type parameter by that name

namespace PaintDotNet.Imaging;

internal sealed class HeifExifMetadataEncoder
    : ExifMetadataEncoder
{
    public HeifExifMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0)
        : base(target, frame0, "/ifd") // Yes, it's "/ifd" not "/app1/ifd" or whatever
    {
    }

    protected override bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace)
    {
        return colorSpace switch
        {
            ExifColorSpace.Srgb => true,
            _ => false,
        };
    }
}
