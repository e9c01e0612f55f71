/*
 * Maps Exif orientation values to bitmap transform options through a lookup table indexed by the
 * numeric orientation. Values 1 through 8 are valid; anything else is rejected by IsValid, and the
 * throwing and Try conversions both rely on that check before indexing.
 */
namespace PaintDotNet.Imaging;

public static class ExifOrientationUtil
{
    /// <summary>
    /// Indexed directly by the orientation value, so entry 0 is a placeholder and is never
    /// returned; for example orientation 6 maps to Rotate90 and orientation 3 to Rotate180.
    /// </summary>
    private static readonly BitmapTransformOptions[] exifOrientationToBitmapTransformOptions = new BitmapTransformOptions[]
    {
        BitmapTransformOptions.None, // default is literally Rotate0, not None, but we'll check for an invalid orientation before indexing into this array
        BitmapTransformOptions.None, // Horizontal
        BitmapTransformOptions.FlipHorizontal,
        BitmapTransformOptions.Rotate180,
        BitmapTransformOptions.FlipVertical,
        BitmapTransformOptions.Rotate270FlipHorizontal,
        BitmapTransformOptions.Rotate90,
        BitmapTransformOptions.Rotate90FlipHorizontal,
        BitmapTransformOptions.Rotate270,
    };

    public static bool IsValid(ExifOrientation value)
    {
        // With nine table entries this accepts 1 through 8; 0 and 9 are both rejected.
        return value > 0 && value < (ExifOrientation)exifOrientationToBitmapTransformOptions.Length;
    }

    public static BitmapTransformOptions ConvertToBitmapTransformOptions(this ExifOrientation value)
    {
        if (!TryConvertToBitmapTransformOptions(value, out BitmapTransformOptions txOptions))
        {
            // Throws for any value outside 1 through 8, where the Try form would return false
            // instead.
            throw value.InvalidEnumArgumentException(nameof(value));
        }

        return txOptions;
    }

    public static bool TryConvertToBitmapTransformOptions(ExifOrientation value, out BitmapTransformOptions txOptions)
    {
        if (IsValid(value))
        {
            txOptions = exifOrientationToBitmapTransformOptions[(int)value];
            return true;
        }
        else
        {
            txOptions = default;
            return false;
        }
    }
}
