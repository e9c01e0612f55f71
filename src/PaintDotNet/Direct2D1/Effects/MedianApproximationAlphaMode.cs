/*
 * Alpha handling for the median approximation; values start at 1, so 0 has no name.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal enum MedianApproximationAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }
}
