/*
 * Adapts MagicScaler's byte-span CopyPixels to RegionPtr destinations, splitting large copies into
 * row bands so that each span stays within int range.
 */
using System.Drawing;
using PhotoSauce.MagicScaler;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace PaintDotNet.Rendering;

internal static class PixelSourceExtensions
{
    // IPixelSource.CopyPixels takes a Span<byte>, which limits us to int.MaxValue copy size
    public static unsafe void CopyPixels<TPixel>(
        this IPixelSource source,
        RegionPtr<TPixel> dst,
        Point2Int32 renderOffset)
        where TPixel : unmanaged, Imaging.INaturalPixelInfo
    {
        // A BufferSize below int.MaxValue fits in one Span<byte>, so a single call covers the
        // whole region.
        if (dst.BufferSize < int.MaxValue)
        {
            source.CopyPixels(new Rectangle((Point)renderOffset, (Size)dst.Size), dst.Stride, Span.Create((byte*)dst.Ptr, checked((int)dst.BufferSize)));
        }
        else
        {
            // The number of rows per band comes from the stride. Each band is a separate
            // CopyPixels call with the source rectangle shifted down by y, and Math.Min clips the
            // last band to the remaining rows.
            int copyRowCount = Imaging.BitmapUtil.GetLargeCopyHeight(dst.Stride);
            int y = 0;
            while (y < dst.Height)
            {
                int sy = Math.Min(dst.Height, y + copyRowCount);
                var dstSlice = dst.SliceRows(y, sy - y);

                source.CopyPixels(new Rectangle(renderOffset.X, renderOffset.Y + y, dstSlice.Width, dstSlice.Height), dst.Stride, Span.Create((byte*)dstSlice.Ptr, checked((int)dstSlice.BufferSize)));

                y += copyRowCount;
            }
        }
    }

    public static void CopyPixels<TPixel>(this IPixelSource source, RegionPtr<TPixel> dst)
        where TPixel : unmanaged, Imaging.INaturalPixelInfo
    {
        source.CopyPixels(dst, Point2Int32.Zero);
    }
}
