/*
 * Nine anchor positions, ordered row by row from top-left to bottom-right.
 */
namespace PaintDotNet
{
    internal enum AnchorEdge
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Middle,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }
}
