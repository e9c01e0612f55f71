/*
 * Finds the axis-aligned bounds of all the points in a list of polygons in one pass.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Rendering;

internal static class PolygonListExtensions
{
    /// <summary>
    /// The smallest rectangle holding every point of every polygon; empty when there are none.
    /// </summary>
    public static RectDouble Bounds(this IReadOnlyList<IReadOnlyList<Point2Double>> polygons)
    {
        // Works like the single-list version: an empty polygon adds nothing, and when every
        // polygon is empty the infinite edges are never replaced and Empty is returned.
        double left = double.PositiveInfinity, top = double.PositiveInfinity;
        double right = double.NegativeInfinity, bottom = double.NegativeInfinity;

        foreach (IReadOnlyList<Point2Double> polygon in polygons)
        {
            foreach (Point2Double pt in polygon)
            {
                left = Math.Min(left, pt.X);
                top = Math.Min(top, pt.Y);
                right = Math.Max(right, pt.X);
                bottom = Math.Max(bottom, pt.Y);
            }
        }

        return left > right ? RectDouble.Empty : RectDouble.FromEdges(left, top, right, bottom);
    }
}
