/*
 * Scales a source bitmap by nearest-neighbour sampling: each destination pixel takes the source
 * pixel whose area contains the destination pixel's centre. OnCopyPixels first finds the source
 * column span that covers the destination rectangle. It copies one source row of that span into a
 * pooled buffer. The buffer is fetched again only when the source row changes, so consecutive
 * destination rows that map to the same source row reuse it.
 */
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal sealed partial class NearestNeighborScaler<TPixel>
        : BitmapSourceBase<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public NearestNeighborScaler(IBitmapSource<TPixel> source, SizeInt32 newSize)
            : this(source, newSize.width, newSize.height)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            var renderRect = new RectInt32(renderOffset, dst.Size);

            var srcLeft = GetSourceXForDstX(renderRect.Left);
            var srcTop = GetSourceYForDstY(renderRect.Top);
            // The source column of the last destination pixel (Right - 1) is inclusive, so adding
            // 1 makes the span an exclusive bound.
            var srcRight = GetSourceXForDstX(renderRect.Right - 1) + 1;
            var srcBottom = GetSourceYForDstY(renderRect.Bottom - 1) + 1;
            var srcWidth = srcRight - srcLeft;

            using var _ = RegionPtrPool.Shared.Use<TPixel>(srcWidth, 1, AllocationOptions.Default);
            var clipRegion = _.Region;
            var clipRow = clipRegion.Row0.Extent;
            // clipY records which source row the buffer holds; starting at -1 forces a fetch on
            // the first destination row.
            int clipY = -1;

            foreach (var dstRow in dst.Rows)
            {
                var dstY = dstRow.Y + renderRect.Top;

                var srcY = GetSourceYForDstY(dstY);

                if (clipY != srcY)
                {
                    this.source.CopyPixels(clipRegion, new Point2Int32(srcLeft, srcY));
                    clipY = srcY;
                }

                var dstDataPtr = dstRow.Ptr;

                for (int x = 0, width = dst.Width; x < width; ++x)
                {
                    var dstX = x + renderRect.Left;
                    var srcX = GetSourceXForDstX(dstX);

                    *dstDataPtr = clipRow[srcX - srcLeft];
                    ++dstDataPtr;
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetSourceXForDstX(int dstX)
        {
            // Maps the destination pixel centre into source space and floors it. Example: source
            // width 100, scaled width 40; dstX 0 gives floor(0.5 * 2.5) = 1, and dstX 39 gives
            // floor(39.5 * 2.5) = 98.
            return (int)Math.Floor(((double)dstX + 0.5) * (double)this.sourceWidth / (double)this.Size.Width);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetSourceYForDstY(int dstY)
        {
            return (int)Math.Floor(((double)dstY + 0.5) * (double)this.sourceHeight / (double)this.Size.Height);
        }
    }
}
