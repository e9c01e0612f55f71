/*
 * Checks two imaging value conversions: that EXIF orientation numbers map to the expected bitmap
 * transforms and that out-of-range numbers are rejected, and that converting a four-byte BGRX
 * colour to SrgbColor ignores its fourth byte and converts back to the same BGR colour and to an
 * opaque BGRA colour.
 */
using PaintDotNet.Imaging;
using Xunit;

namespace Editor.Tests;

public class ImagingValuesTests
{
    [Fact]
    public void ExifOrientationNumbersMapToTheirTransforms()
    {
        // The enum's values are the EXIF tag's numbers, which ExifOrientationUtil indexes by.
        Assert.Equal(ExifOrientation.TopLeft, (ExifOrientation)(ushort)1);
        Assert.Equal(ExifOrientation.TopLeft, ExifOrientation.Horizontal);
        Assert.Equal(BitmapTransformOptions.None, ExifOrientationUtil.ConvertToBitmapTransformOptions(ExifOrientation.TopLeft));
        Assert.Equal(BitmapTransformOptions.FlipHorizontal, ExifOrientationUtil.ConvertToBitmapTransformOptions(ExifOrientation.TopRight));
        Assert.Equal(BitmapTransformOptions.Rotate180, ExifOrientationUtil.ConvertToBitmapTransformOptions(ExifOrientation.BottomRight));
        Assert.Equal(BitmapTransformOptions.Rotate90, ExifOrientationUtil.ConvertToBitmapTransformOptions(ExifOrientation.RightTop));
        Assert.Equal(BitmapTransformOptions.Rotate270, ExifOrientationUtil.ConvertToBitmapTransformOptions(ExifOrientation.LeftBottom));
        // EXIF orientations run from 1 to 8, so 0 and 9 sit just outside the range, and converting
        // 9 throws instead of returning a transform.
        Assert.False(ExifOrientationUtil.IsValid((ExifOrientation)0));
        Assert.False(ExifOrientationUtil.IsValid((ExifOrientation)9));
        Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => ExifOrientationUtil.ConvertToBitmapTransformOptions((ExifOrientation)9));
    }

    [Fact]
    public void SrgbColorDropsTheFourthByteOfABgrxColor()
    {
        ColorBgr24 bgr = ColorBgr24.FromBgr(10, 128, 250);
        ColorBgr32 bgrx = bgr;
        // X is set to a value unlike any colour byte, so a conversion that kept it would make
        // fromBgrx differ from fromBgr.
        bgrx.X = 77;

        SrgbColor fromBgrx = (SrgbColor)bgrx;
        SrgbColor fromBgr = bgr;

        Assert.Equal(fromBgr, fromBgrx);
        Assert.Equal(bgr, (ColorBgr24)fromBgrx);
        // Alpha comes out as 255, not 77, so the X byte is not taken as alpha.
        Assert.Equal(ColorBgra32.FromBgra(10, 128, 250, 255), (ColorBgra32)fromBgrx);
    }
}
