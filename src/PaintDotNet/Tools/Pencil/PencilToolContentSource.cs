/*
 * Pencil renderer: every tile is filled solid with the change set's color, and a hard one-pixel
 * mask marks the polyline through the recorded points. Points are floored to whole pixels and
 * shifted by the render offset into tile coordinates. Segments whose bounding box misses the tile
 * are skipped, and pixels landing outside the tile are dropped. Lines are rasterized with an
 * integer error-accumulating stepper.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Pencil;

internal sealed class PencilToolContentSource(SizeInt32 size, PencilToolChanges changes)
    : CancellableMaskedBitmapSourceBgra32Base(size, enableRealizations: true)
{
    protected override void OnCopyPixels(
        RegionPtr<ColorBgra32> dstContent,
        RegionPtr<ColorAlpha8>? dstMask,
        Point2Int32 renderOffset)
    {
        OnCopyPixelsImpl(dstContent, dstMask.Value, renderOffset);
    }

    private void OnCopyPixelsImpl(
        RegionPtr<ColorBgra32> dstContent,
        RegionPtr<ColorAlpha8> dstMask,
        Point2Int32 renderOffset)
    {
        ThrowIfCancellationRequested();
        dstContent.Fill(changes.Color);
        ThrowIfCancellationRequested();
        // The mask starts fully transparent, so only traced pixels reveal the fill color.
        dstMask.Clear();

        IReadOnlyList<Point2Double> points = changes.Points;

        int count = points.Count;
        // With no points, the tile keeps a fully transparent mask.
        if (count == 0)
        {
            return;
        }

        if (count == 1)
        {
            // For example, point (10.7, 3.2) with render offset (8, 0) floors to (10, 3) and lands
            // at tile pixel (2, 3).
            Point2Int32 pixelPoint = Point2Int32Extensions.OffsetCopy(Point2Int32.Floor(points[0]), -renderOffset.X, -renderOffset.Y);
            if (dstMask.CheckOffset(pixelPoint))
            {
                dstMask[pixelPoint] = ColorAlpha8.Opaque;
            }

            return;
        }

        // Tile bounds in canvas coordinates, used for rejecting whole segments.
        RectInt32 renderArea = new(renderOffset, dstMask.Size);

        for (int i = 0; i < count - 1; ++i)
        {
            Point2Int32 firstPixelPoint = Point2Int32.Floor(points[i]);
            Point2Int32 secondPixelPoint = Point2Int32.Floor(points[i + 1]);
            // The segment's pixel bounding box allows a cheap test before enumerating its pixels;
            // shared endpoints of adjacent segments are simply written twice.
            RectInt32 pixelArea = RectInt32UtilApp.FromPixelPoints(firstPixelPoint, secondPixelPoint);
            if (pixelArea.IntersectsWith(renderArea))
            {
                foreach (Point2Int32 linePoint in EnumerateLinePoints(firstPixelPoint, secondPixelPoint))
                {
                    Point2Int32 offsetLinePoint = linePoint.OffsetCopy(-renderOffset.X, -renderOffset.Y);
                    if (dstMask.CheckOffset(offsetLinePoint))
                    {
                        dstMask[offsetLinePoint] = ColorAlpha8.Opaque;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yields each pixel from first to second inclusive, one per step along the longer axis, so the
    /// count is max(|dx|, |dy|) + 1.
    /// </summary>
    private static IEnumerable<Point2Int32> EnumerateLinePoints(Point2Int32 first, Point2Int32 second)
    {
        int x1 = first.X;
        int y1 = first.Y;
        int x2 = second.X;
        int y2 = second.Y;

        int dx = x2 - x1;
        int dy = y2 - y1;
        int dxabs = Math.Abs(dx);
        int dyabs = Math.Abs(dy);
        int px = x1;
        int py = y1;
        int sdx = Math.Sign(dx);
        int sdy = Math.Sign(dy);
        int x = 0;
        int y = 0;

        // X is dominant axis
        if (dxabs > dyabs)
        {
            for (int i = 0; i <= dxabs; ++i)
            {
                // The error grows by the minor extent and wraps at the major one. Tracing (0,0) to
                // (4,2) gives (0,0), (1,1), (2,1), (3,2), (4,2), ending exactly on the second
                // point.
                y += dyabs;
                if (y >= dxabs)
                {
                    y -= dxabs;
                    py += sdy;
                }

                yield return new Point2Int32(px, py);
                px += sdx;
            }
        }

        // Diagonal line
        else if (dxabs == dyabs)
        {
            // Also covers identical endpoints, where dx = dy = 0 yields a single pixel.
            for (int i = 0; i <= dxabs; ++i)
            {
                yield return new Point2Int32(px, py);
                px += sdx;
                py += sdy;
            }
        }

        // Y is dominant axis
        else
        {
            for (int i = 0; i <= dyabs; ++i)
            {
                // Mirror of the X-dominant case with the axes swapped.
                x += dxabs;
                if (x >= dyabs)
                {
                    x -= dyabs;
                    px += sdx;
                }

                yield return new Point2Int32(px, py);
                py += sdy;
            }
        }
    }
}
