/*
 * Bitmap interpolation choice for a visual; Inherit sits at -1, apart from 0 and 1.
 */
namespace PaintDotNet.DirectComposition
{
    internal enum CompositionBitmapInterpolationMode
        : int
    {
        NearestNeighbor = 0,
        Linear = 1,
        Inherit = -1,
    }
}
