using PaintDotNet.Collections;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Turns a cardinal spline (a smooth curve through every given point) into the cubic Bézier
    /// segments that draw it: one segment per pair of neighbouring points, n - 1 for n points, each
    /// ending on the next point. At a point the tangent is the tension times the chord from the
    /// point before to the point after (the first and last points stand in for their missing
    /// neighbour); the control points lie a third of that tangent from the points. The default
    /// tension of 0.5 gives the Catmull-Rom spline that GDI+ draws for a curve.
    /// </summary>
    internal static class BezierSplineUtil
    {
        public const double DefaultTension = 0.5;

        public static IPooledList<BezierSegmentDouble> ConvertCardinalSplineToBeziers(ReadOnlySpan<Point2Double> points, double tension = DefaultTension)
        {
            PooledNativeList<BezierSegmentDouble> beziers = PooledNativeList<BezierSegmentDouble>.Get(Math.Max(0, points.Length - 1));
            for (int i = 0; i < points.Length - 1; ++i)
            {
                beziers.Add(GetSegment(
                    points[Math.Max(i - 1, 0)],
                    points[i],
                    points[i + 1],
                    points[Math.Min(i + 2, points.Length - 1)],
                    tension));
            }

            return beziers;
        }

        public static IPooledList<BezierSegmentDouble> ConvertCardinalSplineToBeziers(IReadOnlyList<Point2Double> points, double tension = DefaultTension)
        {
            ArgumentNullException.ThrowIfNull(points);

            int count = points.Count;
            PooledNativeList<BezierSegmentDouble> beziers = PooledNativeList<BezierSegmentDouble>.Get(Math.Max(0, count - 1));
            for (int i = 0; i < count - 1; ++i)
            {
                beziers.Add(GetSegment(
                    points[Math.Max(i - 1, 0)],
                    points[i],
                    points[i + 1],
                    points[Math.Min(i + 2, count - 1)],
                    tension));
            }

            return beziers;
        }

        private static BezierSegmentDouble GetSegment(
            Point2Double previous,
            Point2Double start,
            Point2Double end,
            Point2Double next,
            double tension)
        {
            double scale = tension / 3.0;
            return new BezierSegmentDouble(
                start + ((end - previous) * scale),
                end - ((next - start) * scale),
                end);
        }
    }
}
