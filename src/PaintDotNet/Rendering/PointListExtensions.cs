/*
 * Finds the axis-aligned bounds of a point list in a single indexed pass.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Rendering;

internal static class PointListExtensions
{
    /// <summary>
    /// The smallest rectangle holding every point; empty when there are none.
    /// </summary>
    public static RectDouble Bounds(this IReadOnlyList<Point2Double> points)
    {
        // The infinite starting edges let the first point set all four edges; with no points, left
        // stays above right, which gives Empty. The points (1, 5) and (3, 2) give left 1, top 2,
        // right 3 and bottom 5.
        double left = double.PositiveInfinity, top = double.PositiveInfinity;
        double right = double.NegativeInfinity, bottom = double.NegativeInfinity;

        for (int i = 0; i < points.Count; ++i)
        {
            Point2Double pt = points[i];
            left = Math.Min(left, pt.X);
            top = Math.Min(top, pt.Y);
            right = Math.Max(right, pt.X);
            bottom = Math.Max(bottom, pt.Y);
        }

        return left > right ? RectDouble.Empty : RectDouble.FromEdges(left, top, right, bottom);
    }
}
