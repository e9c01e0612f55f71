/*
 * Marks whether a geometry figure ends open or closed.
 */
namespace PaintDotNet.Direct2D1;

public enum FigureEnd
{
    Open = 0,
    Closed = 1
}
