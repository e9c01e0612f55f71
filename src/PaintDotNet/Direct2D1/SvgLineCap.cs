/*
 * SVG stroke line caps; Butt, the zero value, ends the line flush with its endpoint.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgLineCap
        : int
    {
        Butt = 0,
        Square = 1,
        Round = 2
    }
}
