/*
 * SVG path commands. After ClosePath at 0, each command comes as a pair, with odd numbers absolute
 * and even numbers relative, so LineAbsolute is 3 and LineRelative is 4. The pairs run through
 * QuadraticSmooth at 17 and 18, which makes 18 the highest value.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgPathCommand
        : int
    {
        ClosePath = 0,
        MoveAbsolute = 1,
        MoveRelative = 2,
        LineAbsolute = 3,
        LineRelative = 4,
        CubicAbsolute = 5,
        CubicRelative = 6,
        QuadraticAbsolute = 7,
        QuadraticRelative = 8,
        ArcAbsolute = 9,
        ArcRelative = 10,
        HorizontalAbsolute = 11,
        HorizontalRelative = 12,
        VerticalAbsolute = 13,
        VerticalRelative = 14,
        CubicSmoothAbsolute = 15,
        CubicSmoothRelative = 16,
        QuadraticSmoothAbsolute = 17,
        QuadraticSmoothRelative = 18
    }
}
