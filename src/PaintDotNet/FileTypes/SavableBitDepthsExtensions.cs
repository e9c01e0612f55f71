/*
 * Maps each SavableBitDepths value to three facts used when saving: whether it keeps alpha, its
 * bits per pixel, and its PixelFormat. Indexed8Alpha1 shares 8 bits and the Indexed8 format with
 * Indexed8, and differs only in reporting alpha support.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal static class SavableBitDepthsExtensions
{
    public static bool SupportsAlpha(this SavableBitDepths bitDepth)
    {
        // Any value not listed here returns false instead of throwing, unlike the two methods
        // below.
        return bitDepth switch
        {
            SavableBitDepths.Bgra32 or SavableBitDepths.Indexed8Alpha1 => true,
            _ => false,
        };
    }

    public static int GetBitsPerPixel(this SavableBitDepths bitDepth)
    {
        // For example, Bgr24 gives 24 and Indexed4 gives 4, while an unlisted value throws an
        // invalid-enum exception.
        return bitDepth switch
        {
            SavableBitDepths.Bgra32 => 32,
            SavableBitDepths.Bgr24 => 24,
            SavableBitDepths.Indexed8 or SavableBitDepths.Indexed8Alpha1 => 8,
            SavableBitDepths.Indexed4 => 4,
            SavableBitDepths.Indexed2 => 2,
            SavableBitDepths.Indexed1 => 1,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(bitDepth, nameof(bitDepth)),
        };
    }

    public static PixelFormat GetPixelFormat(this SavableBitDepths bitDepth)
    {
        return bitDepth switch
        {
            SavableBitDepths.Bgra32 => PixelFormats.Bgra32,
            SavableBitDepths.Bgr24 => PixelFormats.Bgr24,
            SavableBitDepths.Indexed8 or SavableBitDepths.Indexed8Alpha1 => PixelFormats.Indexed8,
            SavableBitDepths.Indexed4 => PixelFormats.Indexed4,
            SavableBitDepths.Indexed2 => PixelFormats.Indexed2,
            SavableBitDepths.Indexed1 => PixelFormats.Indexed1,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(bitDepth, nameof(bitDepth)),
        };
    }
}
