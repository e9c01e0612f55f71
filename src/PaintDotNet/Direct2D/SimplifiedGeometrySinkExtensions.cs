/*
 * Shortens common ISimplifiedGeometrySink calls. The array and list overloads check for null, then
 * forward the whole collection as start index 0 and its full length. BeginFigure builds the point
 * from two coordinates.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    public static class SimplifiedGeometrySinkExtensions
    {
        /// <summary>
        /// With params, curves can be passed inline. An empty array forwards a count of zero.
        /// </summary>
        public static void AddBeziers(this ISimplifiedGeometrySink geometrySink, params BezierFloat[] beziers)
        {
            // Null is checked before Length is read. For three curves, the sink receives the array
            // with start 0 and count 3.
            Validate.IsNotNull(beziers, "beziers");
            geometrySink.AddBeziers(beziers, 0, beziers.Length);
        }

        /// <summary>
        /// With a read-only list, Count supplies the length, so lists and other collections need no
        /// copy into an array first.
        /// </summary>
        public static void AddBeziers(this ISimplifiedGeometrySink geometrySink, IReadOnlyList<BezierFloat> beziers)
        {
            Validate.IsNotNull(beziers, "beziers");
            geometrySink.AddBeziers(beziers, 0, beziers.Count);
        }

        /// <summary>
        /// Same pattern as the Bezier overloads. For points a, b and c, the sink gets start 0 and
        /// count 3.
        /// </summary>
        public static void AddLines(this ISimplifiedGeometrySink geometrySink, params Point2Float[] points)
        {
            Validate.IsNotNull(points, "points");
            geometrySink.AddLines(points, 0, points.Length);
        }

        public static void AddLines(this ISimplifiedGeometrySink geometrySink, IReadOnlyList<Point2Float> points)
        {
            Validate.IsNotNull(points, "points");
            geometrySink.AddLines(points, 0, points.Count);
        }

        /// <summary>
        /// Packs x and y into a Point2Float so callers can begin a figure without building the point
        /// themselves.
        /// </summary>
        public static void BeginFigure(this ISimplifiedGeometrySink geometrySink, float x, float y, FigureBegin figureBegin)
        {
            geometrySink.BeginFigure(new Point2Float(x,y), figureBegin);
        }
    }
}
