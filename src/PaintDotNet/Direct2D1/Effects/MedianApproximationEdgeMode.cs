/*
 * Edge modes with explicit values declared out of numeric order: Wrap is 1 and Mirror is 2.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal enum MedianApproximationEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3
    }
}
