/*
 * Vertical edge that is snapped: neither, left, or right.
 */
namespace PaintDotNet.Snap;

internal enum VerticalSnapEdge
{
    Neither = 0,
    Left = 1,
    Right = 2
}
