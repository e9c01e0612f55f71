/*
 * Tag signatures as plain uint constants, each equal to an IccElementTag member: bXYZ is
 * blueColorantTag, kTRC is grayTRCTag, and A2B0 is AToB0Tag.
 */
namespace PaintDotNet.Wcs
{
    internal static class IccTags
    {
        // Tag enum values
        public const uint bXYZ = 1649957210;

        public const uint gXYZ = 1733843290;
        public const uint rXYZ = 1918392666;
        public const uint bTRC = 1649693251;
        public const uint gTRC = 1733579331;
        public const uint rTRC = 1918128707;
        public const uint kTRC = 1800688195;

        // CS2 and Preview tags
        public const uint A2B0 = 1093812784;
        public const uint B2A0 = 1110589744;
    }
}
