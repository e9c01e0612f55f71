/*
 * SVG stroke joins numbered 1 to 3 with no zero member, so default(SvgLineJoin) is not a named
 * value.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgLineJoin
        : int
    {
        Bevel = 1,
        Miter = 3,
        Round = 2
    }
}
