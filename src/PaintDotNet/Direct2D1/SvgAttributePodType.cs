/*
 * Selects how a raw attribute value is laid out when an SVG element reads or writes it through a
 * pointer. The types range from a single Float to compound values such as Matrix and ViewBox.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgAttributePodType
        : int
    {
        Float = 0,
        Color = 1,
        FillMode = 2,
        Display = 3,
        Overflow = 4,
        LineCap = 5,
        LineJoin = 6,
        Visibility = 7,
        Matrix = 8,
        UnitType = 9,
        ExtendMode = 10,
        PreserveAspectRatio = 11,
        ViewBox = 12,
        Length = 13
    }
}
