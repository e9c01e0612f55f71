/*
 * Lets callers pass pixel coordinates as separate x and y values by packing them into a
 * Point2Int32 and forwarding to the matching MutablePixelRegion method, which does the locking.
 */
namespace PaintDotNet.Rendering
{
    public static class MutablePixelRegionExtensions
    {
        internal static void AddPixel(this MutablePixelRegion region, int x, int y)
        {
            region.AddPixel(new Point2Int32(x, y));
        }

        public static bool ContainsPixel(this MutablePixelRegion region, int x, int y)
        {
            return region.ContainsPixel(new Point2Int32(x, y));
        }

        internal static void RemovePixel(this MutablePixelRegion region, int x, int y)
        {
            region.RemovePixel(new Point2Int32(x, y));
        }
    }
}
