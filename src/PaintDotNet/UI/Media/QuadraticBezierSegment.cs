using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Serialization;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Media;
using System.Buffers;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Represents a curved line segment.
/// </summary>
public sealed class QuadraticBezierSegment
    : PathSegment
{
    /// <summary>
    /// Identifies the <see cref="Point1" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty Point1Property = DependencyProperty.Register(
        nameof(Point1),
        typeof(Point2Double),
        typeof(QuadraticBezierSegment),
        new PropertyMetadata(Point2Double.BoxedZero));

    /// <summary>
    /// Identifies the <see cref="Point2" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty Point2Property = DependencyProperty.Register(
        nameof(Point2),
        typeof(Point2Double),
        typeof(QuadraticBezierSegment),
        new PropertyMetadata(Point2Double.BoxedZero));

    /// <summary>
    /// Gets/sets the control point for this segment.
    /// </summary>
    public Point2Double Point1
    {
        // A quadratic curve from the start point toward this control point, ending at Point2.
        get => (Point2Double)GetValue(Point1Property).NotNull();
        set => SetValue(Point1Property, value);
    }

    /// <summary>
    /// Gets/sets the point at the end of this segment.
    /// </summary>
    public Point2Double Point2
    {
        get => (Point2Double)GetValue(Point2Property).NotNull();
        set => SetValue(Point2Property, value);
    }

    /// <summary>
    /// Creates an empty instance.
    /// </summary>
    public QuadraticBezierSegment()
    {
    }

    /// <summary>
    /// Creates a given <see cref="Point1"/> and <see cref="Point2"/>.
    /// </summary>
    public QuadraticBezierSegment(Point2Double point1, Point2Double point2)
    {
        Point1 = point1;
        Point2 = point2;
    }

    /// <summary>
    /// Creates a given <see cref="Point1"/>, <see cref="Point2"/>, and stroked state.
    /// </summary>
    public QuadraticBezierSegment(Point2Double point1, Point2Double point2, bool isStroked)
        : base(isStroked)
    {
        Point1 = point1;
        Point2 = point2;
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new QuadraticBezierSegment();
    }

    internal override bool IsCurved()
    {
        return true;
    }

    /// <summary>
    /// Always produces a curve, even when all three points coincide, so it is never reported empty.
    /// </summary>
    internal override bool IsEmpty()
    {
        return false;
    }

    /// <inheritdoc/>
    protected override void OnStream(
        IGeometrySink sink,
        Point2Double startPoint,
        out Point2Double endPoint)
    {
        Point2Double point1 = Point1;
        Point2Double point2 = Point2;
        sink.AddQuadraticBezier(
            new Direct2D1.QuadraticBezierSegment(
                (Point2Float)point1,
                (Point2Float)point2));
        // The next segment starts from this curve's end point.
        endPoint = point2;
    }
}
