/*
 * Depth modes for a visual; the values skip 2, so don't treat them as a contiguous range.
 */
namespace PaintDotNet.DirectComposition
{
    internal enum CompositionDepthMode
        : int
    {
        Tree = 0,
        Spatial = 1,
        Sorted = 3,
        Inherit = -1,
    }
}
