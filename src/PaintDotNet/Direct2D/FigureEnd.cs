/*
 * Chooses whether a figure ends open or closed.
 */
namespace PaintDotNet.Direct2D
{
    public enum FigureEnd
        : int
    {
        Open = 0,
        Closed = 1,
    }
}
