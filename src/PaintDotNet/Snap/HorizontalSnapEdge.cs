/*
 * Horizontal edge that is snapped: neither, top, or bottom.
 */
namespace PaintDotNet.Snap;

internal enum HorizontalSnapEdge
{
    Neither = 0,
    Top = 1,
    Bottom = 2
}
