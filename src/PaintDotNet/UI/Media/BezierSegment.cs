/*
 * Describes a cubic Bézier path segment as three point dependency properties. When a path is
 * streamed, the points are converted to single precision and passed to the geometry sink as one
 * Direct2D Bézier segment. The segment's start point is not stored. OnStream reports Point3 back
 * as the end point, so the next segment continues from there.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    public sealed class BezierSegment : PathSegment
    {
        public BezierSegment()
        {
        }

        public BezierSegment(Point2Double point1, Point2Double point2, Point2Double point3)
        {
            Point1 = point1;
            Point2 = point2;
            Point3 = point3;
        }

        /// <summary>
        /// isStroked is passed to the base class; the three-point constructor leaves it at the base
        /// default.
        /// </summary>
        public BezierSegment(Point2Double point1, Point2Double point2, Point2Double point3, bool isStroked)
            : base(isStroked)
        {
            Point1 = point1;
            Point2 = point2;
            Point3 = point3;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BezierSegment();
        }

        /// <summary>
        /// The first control point. All three points default to the shared boxed zero, so an unset
        /// segment collapses onto the origin.
        /// </summary>
        public Point2Double Point1
        {
            get => (Point2Double)GetValue(Point1Property).NotNull();
            set => SetValue(Point1Property, value);
        }

        public static readonly DependencyProperty Point1Property =
            DependencyProperty.Register(
                nameof(Point1),
                typeof(Point2Double),
                typeof(BezierSegment),
                new PropertyMetadata(Point2Double.BoxedZero));

        public Point2Double Point2
        {
            get => (Point2Double)GetValue(Point2Property).NotNull();
            set => SetValue(Point2Property, value);
        }

        public static readonly DependencyProperty Point2Property =
            DependencyProperty.Register(
                nameof(Point2),
                typeof(Point2Double),
                typeof(BezierSegment),
                new PropertyMetadata(Point2Double.BoxedZero));

        public Point2Double Point3
        {
            get => (Point2Double)GetValue(Point3Property).NotNull();
            set => SetValue(Point3Property, value);
        }

        public static readonly DependencyProperty Point3Property =
            DependencyProperty.Register(
                nameof(Point3),
                typeof(Point2Double),
                typeof(BezierSegment),
                new PropertyMetadata(Point2Double.BoxedZero));

        // this segment is always curved
        internal sealed override bool IsCurved() => true;

        /// <summary>
        /// A Bézier segment never counts as empty, even when all of its points coincide.
        /// </summary>
        internal sealed override bool IsEmpty() => false;

        protected override void OnStream(IGeometrySink sink, Point2Double startPoint, out Point2Double endPoint)
        {
            var point1 = Point1;
            var point2 = Point2;
            var point3 = Point3;
            // Each double-precision point is narrowed to Point2Float, so any precision beyond
            // float is rounded away before Direct2D sees it.
            var segment = new Direct2D1.BezierSegment((Point2Float)point1, (Point2Float)point2, (Point2Float)point3);
            sink.AddBezier(in segment);
            // Point3 is the curve's end point and is handed back through endPoint as the start of
            // whatever segment follows.
            endPoint = point3;
        }
    }
}
