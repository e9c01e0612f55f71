/*
 * Lets callers test a pixel by separate x and y coordinates instead of building a Point2Int32.
 */
namespace PaintDotNet.Rendering
{
    public static class PixelRegionExtensions
    {
        public static bool ContainsPixel(this PixelRegion region, int x, int y)
        {
            return region.ContainsPixel(new Point2Int32(x, y));
        }
    }
}
