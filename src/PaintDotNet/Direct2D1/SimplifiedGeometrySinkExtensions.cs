using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
        internal static class SimplifiedGeometrySinkExtensions
        {
            /// <summary>
            /// Adds a series of cubic Bezier curve segments to the geometry sink.
            /// </summary>
            /// <param name="geometrySink">The object to operate on.</param>
            /// <param name="beziers">The pool of beziers to pull from.</param>
            /// <param name="startIndex">The index in <paramref name="beziers"/> to start pulling items from.</param>
            /// <param name="length">The number of items to read in <paramref name="beziers"/>.</param>
            public static unsafe void AddBeziers(this ISimplifiedGeometrySink geometrySink, BezierFloat[] beziers, int startIndex, int length)
            {
                // The range is checked before pinning because the sink takes a raw pointer and a
                // count and cannot see the array bounds; startIndex plus length must stay within
                // beziers.Length, e.g. 10 items with startIndex 8 allows length up to 2.
                Validate.Begin().IsNotNull(beziers, nameof(beziers)).Check().IsRangeValid(beziers.Length, startIndex, length, nameof(beziers)).Check();

                // Pinning keeps the garbage collector from moving the array while the sink reads
                // through the pointer; the pointer is valid only inside this block.
                fixed (BezierFloat* pBeziers = beziers)
                {
                    // The pointer is offset by startIndex elements, not bytes, so startIndex 3
                    // skips three whole BezierFloat values.
                    geometrySink.AddBeziers(pBeziers + startIndex, length);
                }
            }

            /// <summary>
            /// Adds a series of cubic Bezier curve segments to the geometry sink.
            /// </summary>
            /// <param name="geometrySink">The object to operate on.</param>
            /// <param name="beziers">The pool of beziers to pull from.</param>
            public static void AddBeziers(this ISimplifiedGeometrySink geometrySink, params BezierFloat[] beziers)
            {
                // A null params array throws here on beziers.Length before the range check in the
                // overload can report it; an empty array passes a length of zero.
                geometrySink.AddBeziers(beziers, 0, beziers.Length);
            }

            /// <summary>
            /// Adds a series of cubic Bezier curve segments to the geometry sink.
            /// </summary>
            /// <param name="geometrySink">The object to operate on.</param>
            /// <param name="beziers">The pool of beziers to pull from.</param>
            public static unsafe void AddBeziers(this ISimplifiedGeometrySink geometrySink, ReadOnlySpan<BezierFloat> beziers)
            {
                // GetPinnableReference on an empty span returns a null reference, so the sink then
                // gets a null pointer together with a count of zero.
                fixed (BezierFloat* pBeziers = &beziers.GetPinnableReference())
                {
                    geometrySink.AddBeziers(pBeziers, beziers.Length);
                }
            }

            /// <summary>
            /// Adds a series of lines to the geometry sink.
            /// </summary>
            /// <param name="geometrySink">The object to operate on.</param>
            /// <param name="points">The pool of points to pull from.</param>
            /// <param name="startIndex">The index in <paramref name="points"/> to start pulling items from.</param>
            /// <param name="length">The number of items to read in <paramref name="points"/>.</param>
            public static unsafe void AddLines(this ISimplifiedGeometrySink geometrySink, Point2Float[] points, int startIndex, int length)
            {
                // Same rule as for beziers: the sink trusts the count, so startIndex and length
                // must describe a range inside points before any pointer is formed.
                Validate.Begin().IsNotNull(points, nameof(points)).Check().IsRangeValid(points.Length, startIndex, length, nameof(points)).Check();

                fixed (Point2Float* pPoints = points)
                {
                    // Offset is in Point2Float elements; each point adds one line from the
                    // previous end point.
                    geometrySink.AddLines(pPoints + startIndex, length);
                }
            }

            /// <summary>
            /// Adds a series of lines to the geometry sink.
            /// </summary>
            /// <param name="geometrySink">The object to operate on.</param>
            /// <param name="points">The pool of points to pull from.</param>
            public static void AddLines(this ISimplifiedGeometrySink geometrySink, params Point2Float[] points)
            {
                // A null array throws on points.Length rather than through the validator in the
                // called overload.
                geometrySink.AddLines(points, 0, points.Length);
            }

            /// <summary>
            /// Adds a series of lines to the geometry sink.
            /// </summary>
            /// <param name="geometrySink">The object to operate on.</param>
            /// <param name="points">The pool of points to pull from.</param>
            public static unsafe void AddLines(this ISimplifiedGeometrySink geometrySink, ReadOnlySpan<Point2Float> points)
            {
                // An empty span pins to a null pointer and is passed with a length of zero.
                fixed (Point2Float* pPoints = &points.GetPinnableReference())
                {
                    geometrySink.AddLines(pPoints, points.Length);
                }
            }

            /// <summary>
            /// Begins a new figure at the specified point.
            /// </summary>
            /// <param name="geometrySink">The object to operate on.</param>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="figureBegin"></param>
            public static void BeginFigure(this ISimplifiedGeometrySink geometrySink, float x, float y, FigureBegin figureBegin)
            {
                // Convenience form that only packs the two coordinates into a Point2Float before
                // starting the figure.
                geometrySink.BeginFigure(new Point2Float(x, y), figureBegin);
            }
        }
}
