/*
 * Picks the fill rule for overlapping geometry: alternate (even-odd) or winding (nonzero).
 */
namespace PaintDotNet.Direct2D1;

public enum FillMode
{
    Alternate = 0,
    Winding = 1
}
