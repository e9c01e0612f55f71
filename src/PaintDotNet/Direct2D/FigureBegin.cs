/*
 * Chooses whether a figure begins filled or hollow.
 */
namespace PaintDotNet.Direct2D
{
    public enum FigureBegin
        : int
    {
        Filled = 0,
        Hollow = 1,
    }
}
