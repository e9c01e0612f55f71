/*
 * Tag type codes as uint constants; XYZ equals IccStrings.XYZ and WcsColorSpace.Xyz.
 */
namespace PaintDotNet.Wcs
{
    internal static class IccTypes
    {
        // Type enum values
        public const uint XYZ = 1482250784;
        public const uint curv = 1668641398;
        public const uint para = 1885434465;
        public const uint mpet = 1836082548;
        public const uint matf = 1835103334;
    }
}
