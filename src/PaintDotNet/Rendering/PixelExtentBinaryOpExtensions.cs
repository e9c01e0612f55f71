/*
 * Applies a per-run pixel op over whole two-dimensional regions. When both regions match in size
 * and are contiguous, the op runs once over all pixels; otherwise it runs once per row pair.
 * ApplyAt places the source at an offset, clips it against the destination and applies the op over
 * the overlap.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal static class PixelExtentBinaryOpExtensions
    {
        public static unsafe void Apply<TPixel, TPixelExtentOp>(
            this TPixelExtentOp op,
            RegionPtr<TPixel> dst,
            RegionPtr<TPixel> src)
            where TPixel : unmanaged, INaturalPixelInfo
            where TPixelExtentOp : IPixelExtentBinaryOp<TPixel>
        {
            if (RegionPtr.AreSameSizeContiguousMatches(dst, src))
            {
                op.Apply(dst.Ptr, src.Ptr, dst.Count);
            }
            else
            {
                var rowEnumeratorRO = RegionPtr.EnumerateRowsMultiple(dst, src);
                while (rowEnumeratorRO.MoveNext())
                {
                    // Each row uses the destination width, so both regions must share a width;
                    // e.g. 100x3 regions with padded strides give three calls of 100 pixels each.
                    op.Apply(rowEnumeratorRO.CurrentPtr1, rowEnumeratorRO.CurrentPtr2, dst.Width);
                }
            }
        }

        public static void ApplyAt<TPixel, TPixelExtentOp>(
            this TPixelExtentOp op,
            RegionPtr<TPixel> dst,
            Point2Int32 dstOffset,
            RegionPtr<TPixel> src)
            where TPixel : unmanaged, INaturalPixelInfo
            where TPixelExtentOp : IPixelExtentBinaryOp<TPixel>
        {
            var clip = RectInt32.Clip(dst.Bounds, new RectInt32(dstOffset, src.Size));

            // Nothing is done when the placed source lies entirely outside the destination.
            if (clip.HasArea)
            {
                Apply<TPixel, TPixelExtentOp>(op, dst.Slice(clip.DstBounds), src.Slice(clip.SrcBounds));
            }
        }
    }
}
