/*
 * Marks whether a geometry figure begins filled or hollow.
 */
namespace PaintDotNet.Direct2D1;

public enum FigureBegin
{
    Filled = 0,
    Hollow = 1
}
