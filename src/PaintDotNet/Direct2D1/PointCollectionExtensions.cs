/*
 * Appends each Point2Float of a span to a WPF PointCollection in order, converting it through an
 * explicit cast to System.Windows.Point; an empty span adds nothing.
 */
using System;
using System.Windows.Media;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal static class PointCollectionExtensions
    {
        /// <summary>
        /// Adds range of points to a collection.
        /// </summary>
        public static void AddRange(
            this PointCollection collection,
            ReadOnlySpan<Point2Float> points)
        {
            foreach (Point2Float point in points)
            {
                collection.Add((System.Windows.Point)point);
            }
        }
    }
}
