using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Tools.Shapes;

/// <summary>
/// Rasterizes a polyline as a 1px "aliased" line, writing the result into a destination mask.
/// </summary>
internal sealed partial class AliasedPolyLineRasterizer
    : Disposable
{
    // Absolute + relative epsilons for detecting that a segment's scanline crossing
    // lies exactly on a pixel boundary.
    private const double tieEpsilon = 1e-3;
    private const double tieEpsilonRelative = 5e-7;

    private readonly RegionPtr<ColorAlpha8> dstMask;
    private readonly Point2Int32 renderOffset;
    private readonly RectInt32 clipBounds;
    private readonly ReadOnlyMemory<bool> dashMask;
    private readonly ICancellationToken cancellationToken;

    private PooledNativeList<Point2Int32> seamCandidates;
    private PooledNativeList<Point2Int32> headSeamCandidates;

    // Current position within the dash mask.
    private int dashMaskIndex;

    // Running emission state.
    private int pixelCount;
    private bool hasFirstPixel;
    private Point2Int32 firstPixel;
    private Point2Int32 lastPixel;

    public AliasedPolyLineRasterizer(
        RegionPtr<ColorAlpha8> dstMask,
        Point2Int32 renderOffset,
        ReadOnlyMemory<bool> dashMask,
        int dashMaskOffset,
        ICancellationToken cancellationToken)
    {
        this.dstMask = dstMask;
        clipBounds = new RectInt32(renderOffset, dstMask.Size);
        this.renderOffset = renderOffset;
        this.dashMask = dashMask;
        // This keeps the starting dash position within the mask's range. An empty dash mask makes
        // the modulo throw.
        this.dashMaskIndex = dashMaskOffset % dashMask.Length;
        this.cancellationToken = cancellationToken;

        seamCandidates = PooledNativeList<Point2Int32>.Get();
        headSeamCandidates = PooledNativeList<Point2Int32>.Get();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref seamCandidates, disposing);
        DisposableUtil.Free(ref headSeamCandidates, disposing);

        base.Dispose(disposing);
    }

    public void RenderPolyLine(IReadOnlyList<Point2Double> points)
    {
        int countPts = points.Count;

        if (countPts == 0)
        {
            return;
        }

        // Reset running-emission state.
        hasFirstPixel = false;
        seamCandidates.Clear();
        headSeamCandidates.Clear();

        // Skip leading duplicates
        int firstDiff = -1;
        for (int i = 1; i < countPts; i++)
        {
            if (points[i] != points[i - 1])
            {
                firstDiff = i;
                break;
            }
        }

        if (firstDiff == -1)
        {
            Emit(Point2Int32.Floor(points[0]));

            return;
        }

        // Skip trailing duplicates
        int lastIndex = countPts - 1;

        // This cannot run past index 0, because firstDiff != -1 proves that at least two points
        // differ.
        while (points[lastIndex] == points[lastIndex - 1])
        {
            lastIndex--;
        }

        // Bounding box of all points
        double bbMinX = double.PositiveInfinity, bbMinY = double.PositiveInfinity;
        double bbMaxX = double.NegativeInfinity, bbMaxY = double.NegativeInfinity;

        for (int k = 0; k < countPts; k++)
        {
            var pt = points[k];
            bbMinX = Math.Min(bbMinX, pt.X); bbMinY = Math.Min(bbMinY, pt.Y);
            bbMaxX = Math.Max(bbMaxX, pt.X); bbMaxY = Math.Max(bbMaxY, pt.Y);
        }

        var center = new Point2Double((bbMinX + bbMaxX) / 2.0, (bbMinY + bbMaxY) / 2.0);

        bool isClsd = points[0] == points[countPts - 1];
        bool centerTies = isClsd;
        // A closed polyline whose bounding box is at most one unit wide or tall is a
        // back-and-forth retrace, and is rendered as thin segments.
        bool isRetrace = isClsd && (bbMaxX - bbMinX <= 1 || bbMaxY - bbMinY <= 1);

        // Orientation of the first and last non-degenerate segments
        bool headColMajor = IsColumnMajor(points[firstDiff - 1], points[firstDiff]);
        bool lastColMajor = IsColumnMajor(points[lastIndex - 1], points[lastIndex]);

        bool seamSeen = isClsd;
        // Seeding with the last segment's orientation lets a closed polyline record its first
        // vertex as a seam when the orientation wraps around. For an open polyline, seamSeen stays
        // false for the first segment, so this seed is never compared.
        bool prevColMajor = lastColMajor;

        Point2Double prev = points[0];

        for (int i = 1; i < countPts; i++)
        {
            Point2Double next = points[i];
            if (next == prev) continue;

            bool currColMajor = IsColumnMajor(prev, next);

            // Detect orientation change (seam) and save previous point as candidate
            if (seamSeen && currColMajor != prevColMajor)
            {
                // The vertex where a row-major run meets a column-major run can leave a diagonal
                // gap of two pixels. The floored vertex is kept so Emit can fill that gap.
                seamCandidates.Add(Point2Int32.Floor(prev));
            }

            seamSeen = true;
            prevColMajor = currColMajor;

            if (isRetrace)
            {
                RenderThinSegment(prev, next, center);
            }
            else
            {
                // The last segment of an open polyline includes its end point
                bool inclusiveEnd = !isClsd && (i == lastIndex);

                if (currColMajor)
                {
                    RenderColumnCrossings(prev, next, inclusiveEnd, center.Y, centerTies);
                }
                else
                {
                    RenderRowCrossings(prev, next, inclusiveEnd, center.X, centerTies);
                }
            }

            prev = next;
        }

        // Nothing was emitted by the segments.
        if (!hasFirstPixel)
        {
            // All segments were zero-length (shouldn't happen past the degenerate checks above)
            Emit(Point2Int32.Floor(points[0]));

            return;
        }

        // Bridge the tail of a closed polyline back to its head
        if (isClsd && firstPixel != lastPixel && !AreAdjacent(lastPixel, firstPixel))
        {
            // The closing vertex is a seam if the orientation changes there
            if (lastColMajor != headColMajor)
            {
                // points[firstDiff - 1] is the closing vertex shared by the head and the tail.
                seamCandidates.Add(Point2Int32.Floor(points[firstDiff - 1]));
            }

            // Also consider the seam candidates recorded before the first emission
            for (int j = 0, count = headSeamCandidates.Count; j < count; j++)
            {
                seamCandidates.Add(headSeamCandidates[j]);
            }

            TryBridge(lastPixel, firstPixel);
        }
    }

    // --- Specialized scanlines --------------------------------------------

    private void RenderColumnCrossings(
        Point2Double pt0,
        Point2Double pt1,
        bool inclusiveEnd,
        double centerY,
        bool centerTies)
    {
        // The caller only routes column-major segments here, and zero-length segments are skipped
        // before that, so the divisor is never zero.
        double slope = (pt1.Y - pt0.Y) / (pt1.X - pt0.X);

        if (pt0.X < pt1.X)
        {
            // Start at the first pixel center (n + 0.5) at or after pt0.X, so each column is
            // sampled once at its center. For example, pt0.X = 2.3 gives x = 2.5 and pt0.X = 2.7
            // gives x = 3.5.
            for (double x = Math.Ceiling(pt0.X - 0.5) + 0.5; inclusiveEnd ? x <= pt1.X : x < pt1.X; x += 1.0)
            {
                double y = pt0.Y + (x - pt0.X) * slope;

                Emit(new Point2Int32((int)Math.Floor(x), PickIndex(y, centerY, centerTies)));
            }
        }
        else
        {
            // Walking leftward, this starts at the first pixel center at or before pt0.X. For
            // example, pt0.X = 2.7 gives x = 2.5 and pt0.X = 2.3 gives x = 1.5.
            for (double x = Math.Floor(pt0.X - 0.5) + 0.5; inclusiveEnd ? x >= pt1.X : x > pt1.X; x -= 1.0)
            {
                double y = pt0.Y + (x - pt0.X) * slope;

                Emit(new Point2Int32((int)Math.Floor(x), PickIndex(y, centerY, centerTies)));
            }
        }
    }

    private void RenderRowCrossings(
        Point2Double pt0,
        Point2Double pt1,
        bool inclusiveEnd,
        double centerX,
        bool centerTies)
    {
        // The caller only routes row-major segments here, which means |dy| > |dx| >= 0, so the
        // divisor is never zero.
        double slope = (pt1.X - pt0.X) / (pt1.Y - pt0.Y);

        if (pt0.Y < pt1.Y)
        {
            for (double y = Math.Ceiling(pt0.Y - 0.5) + 0.5; inclusiveEnd ? y <= pt1.Y : y < pt1.Y; y += 1.0)
            {
                double x = pt0.X + (y - pt0.Y) * slope;

                Emit(new Point2Int32(PickIndex(x, centerX, centerTies), (int)Math.Floor(y)));
            }
        }
        else
        {
            for (double y = Math.Floor(pt0.Y - 0.5) + 0.5; inclusiveEnd ? y >= pt1.Y : y > pt1.Y; y -= 1.0)
            {
                double x = pt0.X + (y - pt0.Y) * slope;

                Emit(new Point2Int32(PickIndex(x, centerX, centerTies), (int)Math.Floor(y)));
            }
        }
    }

    private void RenderThinSegment(Point2Double pt0, Point2Double pt1, Point2Double center)
    {
        // The start vertex itself is emitted, because a retrace segment can be too short to cross
        // any pixel center.
        Emit(new Point2Int32(
            PickIndex(pt0.X, center.X, centerTies: true),
            PickIndex(pt0.Y, center.Y, centerTies: true)));

        if (pt0.X != pt1.X)
        {
            RenderColumnCrossings(pt0, pt1, inclusiveEnd: false, center.Y, centerTies: true);
        }

        if (pt0.Y != pt1.Y)
        {
            RenderRowCrossings(pt0, pt1, inclusiveEnd: false, center.X, centerTies: true);
        }
    }

    private static int PickIndex(double value, double center, bool centerTies)
    {
        if (centerTies)
        {
            double nearestInt = Math.Round(value);
            // The tolerance grows with magnitude so that large coordinates, which carry more
            // rounding error, still register as ties. At 1000 it is about 0.0015.
            double epsilon = tieEpsilon + Math.Abs(value) * tieEpsilonRelative;

            if (Math.Abs(value - nearestInt) <= epsilon)
            {
                // A crossing that lands on a pixel boundary goes to the pixel on the side facing
                // the bounding-box center, so both sides of a closed shape round inward alike. For
                // example, value 4.0 with center 6 gives 4, and with center 2 gives 3.
                return (center > nearestInt) ? (int)nearestInt : (int)nearestInt - 1;
            }
        }

        return (int)Math.Floor(value);
    }

    // --- Emission ---------------------------------------------------------

    /// <summary>
    /// Emits a single pixel, skipping it when it repeats the previously emitted one.
    ///
    /// If the pixel is not adjacent to the previously emitted one, a bridge via a recorded
    /// seam candidate is attempted first (see <see cref="TryBridge"/>).
    /// </summary>
    private void Emit(Point2Int32 pixel)
    {
        if (!hasFirstPixel)
        {
            // Seam candidates collected before the line's first emission. If this polyline
            // turns out to be closed, they bridge the head of the line to its tail.
            for (int i = 0, count = seamCandidates.Count; i < count; i++)
            {
                headSeamCandidates.Add(seamCandidates[i]);
            }

            firstPixel = pixel;
            hasFirstPixel = true;
        }
        else
        {
            if (pixel == lastPixel)
            {
                return;
            }

            if (!AreAdjacent(lastPixel, pixel))
            {
                // The bridge is written before the pixel, so the written pixels stay in path
                // order.
                TryBridge(lastPixel, pixel);
            }
        }

        // Candidates belong only to the gap right after the previous emission. Keeping them would
        // let a later, unrelated gap be bridged with a stale vertex.
        seamCandidates.Clear();
        Write(pixel);
    }

    /// <summary>
    /// Writes the first recorded seam candidate that is distinct from <paramref name="from"/>
    /// and <paramref name="to"/> and adjacent to both of them, if there is one.
    /// </summary>
    private void TryBridge(Point2Int32 from, Point2Int32 to)
    {
        for (int i = 0, count = seamCandidates.Count; i < count; i++)
        {
            var cand = seamCandidates[i];

            // A candidate equal to an endpoint would add nothing to the connection.
            if (cand == from || cand == to)
            {
                continue;
            }

            if (AreAdjacent(from, cand) && AreAdjacent(cand, to))
            {
                Write(cand);

                return;
            }
        }
    }

#region Helpers

    /// <summary>
    /// True when the segment spans at least as far horizontally as vertically, so it is
    /// rasterized one column at a time. Exact ties go to column-major.
    /// </summary>
    private static bool IsColumnMajor(Point2Double pt0, Point2Double pt1)
    {
        return Math.Abs(pt1.X - pt0.X) >= Math.Abs(pt1.Y - pt0.Y);
    }

    /// <summary>
    /// True when the two pixels are equal or neighbors, including diagonal neighbors
    /// (within one unit along each axis).
    /// </summary>
    private static bool AreAdjacent(Point2Int32 a, Point2Int32 b)
    {
        return Math.Abs(a.X - b.X) <= 1 && Math.Abs(a.Y - b.Y) <= 1;
    }

#endregion
}
