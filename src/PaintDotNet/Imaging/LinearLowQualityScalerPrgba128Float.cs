/*
 * Resizes a source of ColorPrgba128Float pixels with bilinear interpolation, producing each
 * requested tile on demand. For a destination tile, OnCopyPixels first works out the span of
 * source columns the tile can touch. Two one-row scratch buffers hold the source rows that bracket
 * the current output row, and each output pixel blends four neighbouring pixels from them. Render
 * and source coordinates are mapped by the plain size ratio in RenderToSourceX and
 * RenderToSourceY.
 */
using PaintDotNet.Rendering;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal sealed class LinearLowQualityScalerPrgba128Float
    : BitmapSourceBase<ColorPrgba128Float>
{
    private IBitmapSource<ColorPrgba128Float> source;
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    private readonly int renderWidth;
    private readonly int renderHeight;

    /// <summary>
    /// Takes its own reference on source and releases it in Dispose, so the source stays alive as
    /// long as this scaler does.
    /// </summary>
    public LinearLowQualityScalerPrgba128Float(IBitmapSource<ColorPrgba128Float> source, SizeInt32 newSize)
        : base(newSize)
    {
        this.source = source.CreateRef();
        this.renderWidth = newSize.Width;
        this.renderHeight = newSize.Height;

        (this.sourceWidth, this.sourceHeight) = source.Size;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(RegionPtr<ColorPrgba128Float> dst, Point2Int32 renderOffset)
    {
        int busyDstRenderX = renderOffset.X;
        int busyDstRenderY = renderOffset.Y;
        int busyDstRenderEndX = busyDstRenderX + dst.Width;
        int busyDstRenderEndY = busyDstRenderY + dst.Height;

        // The span is widened by one column before and two after, so x0 and x1 of the tile's edge
        // pixels land inside the fetched rows. Example: source 100 wide, render 50, tile at X 10
        // with width 20 gives 19 and 62, so 43 columns are fetched; dstX 29 maps to 58.5 and uses
        // columns 58 and 59, at indices 39 and 40.
        double busySrcX = RenderToSourceX(busyDstRenderX) - 1;
        double busySrcY = RenderToSourceY(busyDstRenderY) - 1;
        double busySrcEndX = RenderToSourceX(busyDstRenderEndX) + 2;
        double busySrcEndY = RenderToSourceY(busyDstRenderEndY) + 2;

        int busySrcFloorFullX = Math.Clamp((int)Math.Floor(busySrcX), 0, this.sourceWidth - 1);
        int busySrcFloorFullY = Math.Clamp((int)Math.Floor(busySrcY), 0, this.sourceHeight - 1);
        int busySrcCeilingFullEndX = Math.Clamp((int)Math.Ceiling(busySrcEndX), 0, this.sourceWidth);
        int busySrcCeilingFullEndY = Math.Clamp((int)Math.Ceiling(busySrcEndY), 0, this.sourceHeight);

        int fullSrcWidth = busySrcCeilingFullEndX - busySrcFloorFullX;

        using var srcSwapPadRow0Ticket = RegionPtrPool.Shared.Use<ColorPrgba128Float>(fullSrcWidth, 1);
        var srcSwapPadRow0 = srcSwapPadRow0Ticket.Region;
        // Each 128-bit float pixel is viewed as a Vector4, so all four channels are weighted in
        // one operation.
        var srcSwapPadRows0_Vector4s = srcSwapPadRow0.Row0.Extent.Cast<Vector4>();
        // int.MinValue matches no source row, so the first output row always triggers a fetch.
        int lastFetchedSrcRow0 = int.MinValue;

        using var srcSwapPadRow1Ticket = RegionPtrPool.Shared.Use<ColorPrgba128Float>(fullSrcWidth, 1);
        var srcSwapPadRow1 = srcSwapPadRow1Ticket.Region;
        var srcSwapPadRows1_vectors = srcSwapPadRow1.Row0.Extent.Cast<Vector4>();
        int lastFetchedSrcRow1 = int.MinValue;

        foreach (var dstRow_32bppPRgba in dst.Cast<Vector4>().Rows)
        {
            int dstRowRenderY = dstRow_32bppPRgba.Y + renderOffset.Y;
            // Adding half a pixel and then removing it again maps pixel centres to pixel centres
            // rather than corners.
            double srcRowCopyY = RenderToSourceY(dstRowRenderY + 0.5) - 0.5;

            // Clamping before the floor keeps y0 a valid row. At the bottom edge, y1 equals y0, so
            // the last row is repeated.
            int srcRow0FloorClampY = (int)Math.Floor(Math.Clamp(srcRowCopyY, 0, sourceHeight - 1));
            int srcRow0FloorClampCeilingY = Math.Min(srcRow0FloorClampY + 1, sourceHeight - 1);

            if (lastFetchedSrcRow0 != srcRow0FloorClampY)
            {
                // When the output moves down one source row, the old second row becomes the new
                // first row and is copied rather than fetched again.
                if (srcRow0FloorClampY == lastFetchedSrcRow1)
                {
                    srcSwapPadRows1_vectors.CopyTo(srcSwapPadRows0_Vector4s);
                }
                else
                {
                    this.source.CopyPixels(
                        srcSwapPadRow0,
                        new Point2Int32(busySrcFloorFullX, srcRow0FloorClampY));
                }

                lastFetchedSrcRow0 = srcRow0FloorClampY;
            }

            if (lastFetchedSrcRow1 != srcRow0FloorClampCeilingY)
            {
                // This also covers the bottom edge, where y1 equals the row just placed in the
                // first buffer.
                if (srcRow0FloorClampCeilingY == lastFetchedSrcRow0)
                {
                    srcSwapPadRows0_Vector4s.CopyTo(srcSwapPadRows1_vectors);
                }
                else
                {
                    this.source.CopyPixels(
                        srcSwapPadRow1,
                        new Point2Int32(busySrcFloorFullX, srcRow0FloorClampCeilingY));
                }

                lastFetchedSrcRow1 = srcRow0FloorClampCeilingY;
            }

            // Clamping can put srcRowCopyY below the floor value at the top edge (srcRowCopyY =
            // -0.25 with floor 0), so the weight is clamped to 0 to 1 and the edge row is
            // repeated rather than extrapolated.
            float wy = (float)Math.Clamp(srcRowCopyY - srcRow0FloorClampY, 0, 1);
            float omy = 1f - wy;

            Vector4* dstColorRowPtr = dstRow_32bppPRgba.GetAddressOfElement(0);

            for (int i = 0; i < dst.Width; ++i)
            {
                int dstX = i + renderOffset.X;
                double srcX = RenderToSourceX(dstX + 0.5) - 0.5;

                int x0 = (int)Math.Floor(Math.Clamp(srcX, 0, sourceWidth - 1));
                int x1 = Math.Min(x0 + 1, sourceWidth - 1);
                float wx = (float)Math.Clamp(srcX - x0, 0, 1);
                float omx = 1f - wx;

                // Bilinear weights: for wx 0.5 and wy 0.25 they are 0.375, 0.375, 0.125 and 0.125.
                float Wx0y0 = omy * omx;
                float Wx1y0 = omy * wx;
                float Wx0y1 = wy * omx;
                float Wx1y1 = wy * wx;

                Vector4 px0y0 = srcSwapPadRows0_Vector4s[(nint)(x0 - busySrcFloorFullX)];
                Vector4 px1y0 = srcSwapPadRows0_Vector4s[(nint)(x1 - busySrcFloorFullX)];
                Vector4 px0y1 = srcSwapPadRows1_vectors[(nint)(x0 - busySrcFloorFullX)];
                Vector4 px1y1 = srcSwapPadRows1_vectors[(nint)(x1 - busySrcFloorFullX)];

                // The four weights sum to 1 in exact arithmetic; dividing by their sum anyway
                // guards against rounding.
                var cp = (px0y0 * Wx0y0 + px1y0 * Wx1y0 + px0y1 * Wx0y1 + px1y1 * Wx1y1) / (Wx0y0 + Wx1y0 + Wx0y1 + Wx1y1);
                *dstColorRowPtr = cp;
                ++dstColorRowPtr;
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private double RenderToSourceX(double x)
    {
        // Scales by source width over render width; with 100 source and 50 render columns, render
        // x 10 maps to source 20.
        return x * sourceWidth / renderWidth;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private double RenderToSourceY(double y)
    {
        return y * sourceHeight / renderHeight;
    }
}
