/*
 * Units for an SVG length: either a plain number or a percentage.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgLengthUnits
        : int
    {
        Number = 0,
        Percentage = 1
    }
}
