/*
 * Helpers for RectInt32. One grows a rectangle on each side and confines it to bounds. The other
 * two lazily clip a sequence of rectangles to a clip rectangle and drop empty results; one of them
 * stops early when the input is sorted top to bottom.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Rendering;

internal static class RectInt32Util
{
    public static RectInt32 InflateClamped(
        RectInt32 rect,
        RectInt32 clampingBounds,
        int x,
        int y)
    {
        // A negative x or y shrinks the rectangle instead of growing it.
        long left64 = rect.Left - x;
        long top64 = rect.Top - y;
        long right64 = rect.Right + x;
        long bottom64 = rect.Bottom + y;

        int left = Int64Util.ClampToInt32(left64);
        int top = Int64Util.ClampToInt32(top64);
        int right = Int64Util.ClampToInt32(right64);
        int bottom = Int64Util.ClampToInt32(bottom64);

        // Each edge is clamped into the bounds separately, so a rectangle lying outside them
        // collapses onto a bound edge. For example, with bounds 0..100 horizontally, left 120 and
        // right 130 inflated by 5 give 115..135, and both edges become 100, which is zero width.
        int clampedLeft = Math.Clamp(left, clampingBounds.Left, clampingBounds.Right);
        int clampedTop = Math.Clamp(top, clampingBounds.Top, clampingBounds.Bottom);
        int clampedRight = Math.Clamp(right, clampingBounds.Left, clampingBounds.Right);
        int clampedBottom = Math.Clamp(bottom, clampingBounds.Top, clampingBounds.Bottom);

        RectInt32 clampedInflatedRect =
            RectInt32.FromEdges(clampedLeft, clampedTop, clampedRight, clampedBottom);

        return clampedInflatedRect;
    }

    public static IEnumerable<RectInt32> ClipToRect(
        IEnumerable<RectInt32> rects,
        RectInt32 clipRect)
    {
        // Nothing is read from rects until the result is iterated, and each input yields at most
        // one output.
        foreach (RectInt32 rect in rects)
        {
            RectInt32 intersection = RectInt32.Intersect(rect, clipRect);

            if (intersection.HasArea)
            {
                yield return intersection;
            }
        }
    }

    /// <summary>
    /// The input must be ordered by ascending Top. Otherwise the early break can drop rectangles
    /// that do intersect.
    /// </summary>
    internal static IEnumerable<RectInt32> ClipSortedScansToRect(
        IEnumerable<RectInt32> rects,
        RectInt32 clipRect)
    {
        foreach (RectInt32 rect in rects)
        {
            if (rect.Bottom < clipRect.Top)
            {
                continue;
            }
            else if (rect.Top > clipRect.Bottom)
            {
                // Sorted order means every later scan also starts below the clip. For example,
                // with a clip spanning Top 10 to Bottom 20, a scan whose Top is 25 ends the loop.
                break;
            }

            RectInt32 intersection = RectInt32.Intersect(rect, clipRect);

            if (intersection.HasArea)
            {
                yield return intersection;
            }
        }
    }
}
