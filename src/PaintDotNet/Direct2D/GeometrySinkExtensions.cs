/*
 * Adds convenience overloads to a geometry sink that pack loose coordinates or points into arc,
 * Bezier, line-point and quadratic Bezier structs. Each overload then forwards the struct to the
 * sink's own method. The float-based AddArc chains through the point-and-size overload before
 * reaching the ArcFloat call. The list overload checks the list for null and adds all of its
 * curves at once.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    public static class GeometrySinkExtensions
    {
        /// <summary>
        /// x and y become the arc's point, and width and height become its size.
        /// </summary>
        public static void AddArc(this IGeometrySink geometrySink, float x, float y, float width, float height, float rotationAngle, SweepDirection sweepDirection, ArcSize arcSize)
        {
            geometrySink.AddArc(new Point2Float(x, y), new SizeFloat(width, height), rotationAngle, sweepDirection, arcSize);
        }

        public static void AddArc(this IGeometrySink geometrySink, Point2Float point, SizeFloat size, float rotationAngle, SweepDirection sweepDirection, ArcSize arcSize)
        {
            geometrySink.AddArc(new ArcFloat(point, size, rotationAngle, sweepDirection, arcSize));
        }

        public static void AddBezier(this IGeometrySink geometrySink, Point2Float point1, Point2Float point2, Point2Float point3)
        {
            geometrySink.AddBezier(new BezierFloat(point1, point2, point3));
        }

        public static void AddLine(this IGeometrySink geometrySink, float x, float y)
        {
            geometrySink.AddLine(new Point2Float(x, y));
        }

        public static void AddQuadraticBezier(this IGeometrySink geometrySink, Point2Float pt1, Point2Float pt2)
        {
            geometrySink.AddQuadraticBezier(new QuadraticBezierFloat(pt1, pt2));
        }

        public static void AddQuadraticBeziers(this IGeometrySink geometrySink, IReadOnlyList<QuadraticBezierFloat> beziers)
        {
            // The null check comes before beziers.Count is read; an empty list passes a count of
            // 0.
            Validate.IsNotNull(beziers, nameof(beziers));
            geometrySink.AddQuadraticBeziers(beziers, 0, beziers.Count);
        }
    }
}
