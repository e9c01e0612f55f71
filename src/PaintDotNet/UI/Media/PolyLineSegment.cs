using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Serialization;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Media;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Represents a series of connected line segments.
/// </summary>
public sealed class PolyLineSegment
    : PathSegment
{
    /// <summary>
    /// Identifies the <see cref="Points" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(
        nameof(Points),
        typeof(PointCollection),
        typeof(PolyLineSegment),
        new PropertyMetadata(null));

    /// <summary>
    /// Gets/sets the points for this instance.
    /// </summary>
    public PointCollection Points
    {
        // Null is rejected on both get and set, so the null branch in OnStream is reached only if
        // the metadata default of null surfaces.
        get => (PointCollection)GetValue(PointsProperty).NotNull();
        set => SetValue(PointsProperty, value.NotNull());
    }

    /// <summary>
    /// Creates an empty instance.
    /// </summary>
    public PolyLineSegment()
    {
        Points = [];
    }

    /// <summary>
    /// Constructs an instance given the point collection.
    /// </summary>
    public PolyLineSegment(IEnumerable<Point2Double> points)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection and stroked state.
    /// </summary>
    public PolyLineSegment(IEnumerable<Point2Double> points, bool isStroked)
        : base(isStroked)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection.
    /// </summary>
    public PolyLineSegment(params ReadOnlySpan<Point2Double> points)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection and stroked state.
    /// </summary>
    public PolyLineSegment(ReadOnlySpan<Point2Double> points, bool isStroked)
        : base(isStroked)
    {
        Points = new(points);
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new PolyLineSegment();
    }

    internal override bool IsCurved()
    {
        return false;
    }

    internal override bool IsEmpty()
    {
        return Points is null || Points.Count == 0;
    }

    /// <inheritdoc/>
    protected override unsafe void OnStream(
        IGeometrySink sink,
        Point2Double startPoint,
        out Point2Double endPoint)
    {
        PointCollection? points = Points;
        if (points is null)
        {
            endPoint = startPoint;
            return;
        }

        int count = points.Count;
        if (count == 0)
        {
            endPoint = startPoint;
            return;
        }

        using ReadOnlySpanHandle<Point2Double> pointsHandle = points.AcquireSpan();
        // Each point has two coordinates: 5 points convert 10 doubles.
        int doubleCount = count * 2;

        using PooledNativeList<Point2Float> floatPoints = PooledNativeList<Point2Float>.Get();
        floatPoints.Count = count;
        using SpanHandle<Point2Float> floatPointsSpan = floatPoints.AcquireSpan();

        fixed (Point2Double* pPoints = pointsHandle.Span)
        fixed (Point2Float* pFloatPoints = floatPointsSpan.Span)
        {
            // Narrows every coordinate to float in one pass, because the sink takes
            // single-precision points.
            Operators.DoubleToFloat.Invoke(
                ExtentPtr.Create<float>((float*)pFloatPoints, doubleCount),
                ExtentPtr.Create<double>((double*)pPoints, doubleCount));

            // One line per point, each starting where the previous one ended, beginning at
            // startPoint.
            sink.AddLines(floatPointsSpan.Span);
        }

        // The last point becomes the start of the next segment.
        endPoint = points[count - 1];
    }
}
