/*
 * Describes a straight path segment that runs from the previous point of its figure to Point, and
 * may be left unstroked.
 */
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

public sealed class LineSegment
    : PathSegment
{
    /// <summary>
    /// Defaults to the origin, so an unset segment draws to (0, 0).
    /// </summary>
    public static readonly DependencyProperty PointProperty =
        DependencyProperty.Register(
            nameof(Point),
            typeof(Point2Double),
            typeof(LineSegment),
            new PropertyMetadata(Point2Double.BoxedZero));

    public LineSegment()
    {
    }

    public LineSegment(Point2Double point)
    {
        this.Point = point;
    }

    public LineSegment(double x, double y)
    {
        this.Point = new Point2Double(x, y);
    }

    public LineSegment(double x, double y, bool isStroked)
        : base(isStroked)
    {
        this.Point = new Point2Double(x, y);
    }

    public LineSegment(Point2Double point, bool isStroked)
        : base(isStroked)
    {
        this.Point = point;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new LineSegment();
    }

    internal override bool IsCurved()
    {
        return false;
    }

    internal override bool IsEmpty()
    {
        return false;
    }

    /// <summary>
    /// A Direct2D line starts at the sink's current point, so startPoint is not needed. Only Point
    /// is added, narrowed to float, and reported back as endPoint so the next segment starts there.
    /// </summary>
    protected override void OnStream(IGeometrySink sink, Point2Double startPoint, out Point2Double endPoint)
    {
        Point2Double endPoint2 = this.Point;
        sink.AddLine((Point2Float)endPoint2);
        endPoint = endPoint2;
    }

    public Point2Double Point
    {
        get
        {
            return (Point2Double)GetValue(PointProperty).NotNull();
        }
        set
        {
            this.SetValue(PointProperty, value);
        }
    }
}
