/*
 * Creates a view of a sub-rectangle of a locked bitmap. It slices the bitmap's region pointer and
 * wraps the slice in a SharedBitmap with the parent's resolution.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal static class LockedBitmapExtensions
{
    public static ILockedBitmap<TPixel> CreateWindow<TPixel>(
        this ILockedBitmap<TPixel> bitmap,
        RectInt32 bounds)

        where TPixel : unmanaged, INaturalPixelInfo
    {
        var fullRegion = bitmap.AsRegionPtr();
        var region = fullRegion.Slice(bounds);
        return new SharedBitmap<TPixel>(region, bitmap.Resolution.X, bitmap.Resolution.Y);
    }
}
