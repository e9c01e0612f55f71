/*
 * Header signature and color-space codes as uint constants; RGB, GRAY, CMYK, XYZ and Lab equal the
 * matching WcsColorSpace members.
 */
namespace PaintDotNet.Wcs
{
    internal static class IccStrings
    {
        // ICC profile signature 
        public const uint acsp = 1633907568;

        public const uint RGB = 1380401696;
        public const uint GRAY = 1196573017;
        public const uint CMYK = 1129142603;
        public const uint XYZ = 1482250784;
        public const uint Lab = 1281450528;
    }
}
