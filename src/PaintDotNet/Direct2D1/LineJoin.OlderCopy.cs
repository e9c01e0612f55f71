/*
 * Corner join shapes for strokes; MiterOrBevel falls back to a bevel past the miter limit.
 */
namespace PaintDotNet.Direct2D1
{
    public enum LineJoin
        : int
    {
        Miter = 0,
        Bevel = 1,
        Round = 2,
        MiterOrBevel = 3
    }
}
