/*
 * Maps a known color space to its CICP equivalent using the try pattern. sRGB, scRGB, Display P3
 * and Rec. 2020 each have a match and return true. Any other value returns false with a default
 * output.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

public static class KnownColorSpaceExtensions
{
    public static bool TryGetCicpColorSpace(
        this KnownColorSpace colorSpace,
        out CicpColorSpace cicpColorSpace)
    {
        switch (colorSpace)
        {
            case KnownColorSpace.Srgb:
                cicpColorSpace = CicpColorSpaces.Srgb;
                return true;

            case KnownColorSpace.ScRgb:
                cicpColorSpace = CicpColorSpaces.ScRgb;
                return true;

            case KnownColorSpace.DisplayP3:
                cicpColorSpace = CicpColorSpaces.DisplayP3;
                return true;

            case KnownColorSpace.Rec2020:
                cicpColorSpace = CicpColorSpaces.Rec2020;
                return true;

            // Callers must check the result before using the output.
            default:
                cicpColorSpace = default;
                return false;
        }
    }
}
