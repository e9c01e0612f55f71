/*
 * Chooses whether an attribute string is read as SVG syntax or as an ID.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgAttributeStringType
        : int
    {
        Svg = 0,
        ID = 1
    }
}
