/*
 * Stores an elliptical arc's five parameters as dependency properties, each with a boxed default,
 * so they are read and written through GetValue and SetValue. Both parameterised constructors
 * simply assign through the property setters. When a path is streamed, OnStream reads the
 * properties, packs them into a Direct2D arc description, hands it to the sink and reports the
 * target point as the end point, so the next segment starts there. IsCurved and IsEmpty return
 * constants and do not depend on the property values.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Elliptical arc from the current point to Point. Size gives the radii, RotationAngle the
    /// x-axis rotation, and IsLargeArc with SweepDirection choose one of the four candidate arcs.
    /// </summary>
    public sealed class ArcSegment
        : PathSegment
    {
        /// <summary>
        /// Defaults to false, so the small arc is chosen unless this is set.
        /// </summary>
        public static readonly DependencyProperty IsLargeArcProperty =
            DependencyProperty.Register(
                nameof(IsLargeArc),
                typeof(bool),
                typeof(ArcSegment),
                new PropertyMetadata(false.GetBoxed()));

        public bool IsLargeArc
        {
            // The stored object is unboxed here; NotNull asserts that the property never holds
            // null.
            get => (bool)this.GetValue(IsLargeArcProperty).NotNull();
            set => this.SetValue(IsLargeArcProperty, value.GetBoxed());
        }

        /// <summary>
        /// Defaults to the zero point, so a default-built segment arcs towards the origin.
        /// </summary>
        public static readonly DependencyProperty PointProperty =
            DependencyProperty.Register(
                nameof(Point),
                typeof(Point2Double),
                typeof(ArcSegment),
                new PropertyMetadata(Point2Double.BoxedZero));

        public Point2Double Point
        {
            get => (Point2Double)this.GetValue(PointProperty).NotNull();
            // Unlike the bool and double setters, this passes the struct straight to SetValue, so
            // it is boxed by the ordinary conversion.
            set => this.SetValue(PointProperty, value);
        }

        public static readonly DependencyProperty RotationAngleProperty =
            DependencyProperty.Register(
                nameof(RotationAngle),
                typeof(double),
                typeof(ArcSegment),
                new PropertyMetadata((0.0).GetBoxed()));

        public double RotationAngle
        {
            get => (double)this.GetValue(RotationAngleProperty).NotNull();
            set => this.SetValue(RotationAngleProperty, value.GetBoxed());
        }

        /// <summary>
        /// Defaults to a zero size, meaning both radii are zero until set.
        /// </summary>
        public static readonly DependencyProperty SizeProperty =
            DependencyProperty.Register(
                nameof(Size),
                typeof(SizeDouble),
                typeof(ArcSegment),
                new PropertyMetadata(SizeDouble.BoxedZero));

        public SizeDouble Size
        {
            get => (SizeDouble)this.GetValue(SizeProperty).NotNull();
            set => this.SetValue(SizeProperty, value);
        }

        /// <summary>
        /// Defaults to Counterclockwise.
        /// </summary>
        public static readonly DependencyProperty SweepDirectionProperty =
            DependencyProperty.Register(
                nameof(SweepDirection),
                typeof(SweepDirection),
                typeof(ArcSegment),
                new PropertyMetadata(SweepDirection.Counterclockwise.GetBoxed()));
        public SweepDirection SweepDirection
        {
            get => (SweepDirection)this.GetValue(SweepDirectionProperty).NotNull();
            set => this.SetValue(SweepDirectionProperty, value.GetBoxed());
        }

        public ArcSegment()
        {
        }

        public ArcSegment(Point2Double point, SizeDouble size, double rotationAngle, bool isLargeArc, SweepDirection sweepDirection)
        {
            this.Point = point;
            this.Size = size;
            this.RotationAngle = rotationAngle;
            this.IsLargeArc = isLargeArc;
            this.SweepDirection = sweepDirection;
        }

        /// <summary>
        /// Same as the five-argument constructor, except that isStroked is passed to the base
        /// constructor first.
        /// </summary>
        public ArcSegment(Point2Double point, SizeDouble size, double rotationAngle, bool isLargeArc, SweepDirection sweepDirection, bool isStroked)
            : base(isStroked)
        {
            this.Point = point;
            this.Size = size;
            this.RotationAngle = rotationAngle;
            this.IsLargeArc = isLargeArc;
            this.SweepDirection = sweepDirection;
        }

        /// <summary>
        /// Returns a default-valued instance, so a Freezable copy is an ArcSegment and not some
        /// other PathSegment type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ArcSegment();
        }

        /// <summary>
        /// Always true, even when the radii are zero.
        /// </summary>
        internal override bool IsCurved()
        {
            return true;
        }

        /// <summary>
        /// An arc always moves the current point, so it never counts as empty, even when its radii
        /// are zero.
        /// </summary>
        internal override bool IsEmpty()
        {
            return false;
        }

        /// <summary>
        /// The start point is not passed on, because the sink continues from its current point. The
        /// values are narrowed to float for Direct2D.
        /// </summary>
        protected override void OnStream(IGeometrySink sink, Point2Double startPoint, out Point2Double endPoint)
        {
            // Read once, so the value sent to the sink and the returned end point come from the
            // same read.
            Point2Double point = this.Point;

            var arc = new PaintDotNet.Direct2D1.ArcSegment(
                (Point2Float)point,
                (SizeFloat)this.Size,
                (float)this.RotationAngle,
                this.SweepDirection,
                this.IsLargeArc ? ArcSize.Large : ArcSize.Small);

            sink.AddArc(in arc);

            // Reports the full double-precision point, not the float-narrowed one passed to
            // Direct2D, so the next segment starts from the exact value.
            endPoint = point;
        }
    }
}
