/*
 * Bilinearly resamples a source bitmap to the render size and produces premultiplied float RGBA
 * pixels. OnCopyPixels maps the requested destination rectangle back into source coordinates and
 * keeps two pooled one-row buffers. These hold the source rows just above and below the current
 * destination row. As destination rows advance, a row already held in one buffer is copied into
 * the other instead of being fetched again. Each output pixel is a weighted blend of four buffered
 * pixels, using the scale ratio from RenderToSourceX/Y.
 */
using PaintDotNet.Rendering;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal sealed partial class LinearLowQualityScalerPrgba128Float
        : BitmapSourceBase<ColorPrgba128Float>
    {
        /// <summary>
        /// Releases the wrapped source before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(RegionPtr<ColorPrgba128Float> dst, Point2Int32 renderOffset)
        {
            var regionLeft = renderOffset.X;
            var regionTop = renderOffset.Y;
            var regionRight = regionLeft + dst.Width;
            var regionBottom = regionTop + dst.Height;

            // The mapped span is widened by one pixel before and two after, so the half-pixel
            // centre shift and the x+1 neighbour stay inside the buffered row. Example: with
            // source width 100 and render width 200, columns 0..50 map to 0..25, widen to -1..27,
            // then clamp to 0..27.
            var srcLeftD = RenderToSourceX(regionLeft) - 1;
            var srcTopD = RenderToSourceY(regionTop) - 1;
            var srcRightD = RenderToSourceX(regionRight) + 2;
            var srcBottomD = RenderToSourceY(regionBottom) + 2;

            // Left and top clamp to the last valid index, while right and bottom clamp to the full
            // size because they are exclusive bounds.
            var srcLeft = Math.Clamp((int)Math.Floor(srcLeftD), 0, this.sourceWidth - 1);
            var srcTop = Math.Clamp((int)Math.Floor(srcTopD), 0, this.sourceHeight - 1);
            var srcRight = Math.Clamp((int)Math.Ceiling(srcRightD), 0, this.sourceWidth);
            var srcBottom = Math.Clamp((int)Math.Ceiling(srcBottomD), 0, this.sourceHeight);

            var srcWidth = srcRight - srcLeft;

            using var _ = RegionPtrPool.Shared.Use<ColorPrgba128Float>(srcWidth, 1, AllocationOptions.Default);
            var row0 = _.Region;

            var row0_vecQ = row0.Row0.Extent.Cast<Vector4>();
            // int.MinValue marks the buffer as empty, since no clamped row index can equal it.
            int row0_i = int.MinValue;

            using var __ = RegionPtrPool.Shared.Use<ColorPrgba128Float>(srcWidth, 1, AllocationOptions.Default);
            var row1 = __.Region;

            var row1_vecQ = row1.Row0.Extent.Cast<Vector4>();
            int row1_i = int.MinValue;

            foreach (var dstRow in dst.Cast<Vector4>().Rows)
            {
                var dstY = dstRow.Y + renderOffset.Y;

                // The destination row centre (dstY + 0.5) is mapped into source space, then
                // shifted back by 0.5 to source pixel centres. Example: source height 100, render
                // height 200, dstY 3 gives 3.5 * 0.5 - 0.5 = 1.25, so rows 1 and 2 are used with
                // fraction 0.25.
                var srcY_d = RenderToSourceY(dstY + 0.5) - 0.5;
                var srcY_0 = (int)Math.Floor(Math.Clamp(srcY_d, 0, this.sourceHeight - 1));
                var srcY_1 = Math.Min(srcY_0 + 1, this.sourceHeight - 1);

                if (row0_i != srcY_0)
                {           
                    // When scaling steps down by one source row, the old lower row becomes the new
                    // upper row, so it is copied rather than read from the source again.
                    if (srcY_0 == row1_i)
                    {
                        row1_vecQ.CopyTo(row0_vecQ);
                    }
                    else
                    {
                        // The source fills the buffer starting at column srcLeft, so buffered
                        // column k holds source column srcLeft + k.
                        this.source.CopyPixels(row0, new Point2Int32(srcLeft, srcY_0));
                    }

                    row0_i = srcY_0;
                }

                if (row1_i != srcY_1)
                {
                    if (srcY_1 == row0_i)
                    {
                        row0_vecQ.CopyTo(row1_vecQ);
                    }
                    else
                    {
                        this.source.CopyPixels(row1, new Point2Int32(srcLeft, srcY_1));
                    }

                    row1_i = srcY_1;
                }

                // At the bottom edge srcY_0 equals srcY_1;
                // the division below by the weight sum keeps the result normalised.
                var srcYFraction = (float)(Math.Clamp(srcY_d, 0, this.sourceHeight - 1) - srcY_0);
                
                // The upper row is weighted by 1 - fraction and the lower row by fraction; at
                // fraction 0.25 that gives 0.75 and 0.25.
                var row0_weight = 1.0f - srcYFraction;
                var row1_weight = srcYFraction;

                var pixels = dstRow.GetAddressOfElement(0);

                for (int i = 0; i < dst.Width; ++i)
                {
                    var dstX = i + renderOffset.X;

                    var srcX_d = RenderToSourceX(dstX + 0.5) - 0.5;
                    var srcX_0 = (int)Math.Floor(Math.Clamp(srcX_d, 0, this.sourceWidth - 1));
                    var srcX_1 = Math.Min(srcX_0 + 1, this.sourceWidth - 1);

                    var srcXFraction = (float)(Math.Clamp(srcX_d, 0, this.sourceWidth - 1) - srcX_0);

                    var row0_xWeight_0 = 1.0f - srcXFraction;
                    var row0_xWeight_1 = srcXFraction;

                    // The vertical and horizontal weights are multiplied, so each of the four
                    // corner pixels gets the product of its row weight and its column weight.
                    var row1_xWeight_0 = row1_weight * row0_xWeight_0;
                    var row1_xWeight_1 = row1_weight * row0_xWeight_1;

                    var row0_xWeight_0_w = row0_weight * row0_xWeight_0;
                    var row0_xWeight_1_w = row0_weight * row0_xWeight_1;

                    // Subtracting srcLeft turns a source column into an index within the buffered
                    // row.
                    var row1_pixel_x0_weighted = row0_vecQ[srcX_0 - srcLeft];
                    var row1_pixel_x1_weighted = row0_vecQ[srcX_1 - srcLeft];
                    var row2_pixel_x0_weighted = row1_vecQ[srcX_0 - srcLeft];
                    var row2_pixel_x1_weighted = row1_vecQ[srcX_1 - srcLeft];

                    var interpolatedPixel = (
                        (row1_pixel_x0_weighted * row0_xWeight_0_w) +
                        (row1_pixel_x1_weighted * row0_xWeight_1_w) +
                        (row2_pixel_x0_weighted * row1_xWeight_0) +
                        (row2_pixel_x1_weighted * row1_xWeight_1)
                    ) / (row0_xWeight_0_w + row0_xWeight_1_w + row1_xWeight_0 + row1_xWeight_1);

                    *pixels = interpolatedPixel;
                    ++pixels;
                }
            }
        }

        /// <summary>
        /// Scales a render-space coordinate by sourceWidth / renderWidth; for example, x = 50 with
        /// 100/200 gives 25.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private double RenderToSourceX(double x) => x * this.sourceWidth / this.renderWidth;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private double RenderToSourceY(double y) => y * this.sourceHeight / this.renderHeight;
    }
}
