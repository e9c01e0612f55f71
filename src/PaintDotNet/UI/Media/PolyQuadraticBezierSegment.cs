using CommunityToolkit.HighPerformance;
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
/// Represents a series of connected <see cref="QuadraticBezierSegment"/> objects.
/// </summary>
public sealed class PolyQuadraticBezierSegment
    : PathSegment
{
    /// <summary>
    /// Identifies the <see cref="Points" /> dependency property
    /// </summary>
    public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(
        nameof(Points),
        typeof(PointCollection),
        typeof(PolyQuadraticBezierSegment),
        new PropertyMetadata(null));

    /// <summary>
    /// Gets/sets the points for this instance.
    /// </summary>
    public PointCollection Points
    {
        get => (PointCollection)GetValue(PointsProperty).NotNull();
        set => SetValue(PointsProperty, value.NotNull());
    }

    /// <summary>
    /// Creates an empty instance.
    /// </summary>
    public PolyQuadraticBezierSegment()
    {
        Points = [];
    }

    /// <summary>
    /// Constructs an instance given the point collection.
    /// </summary>
    public PolyQuadraticBezierSegment(IEnumerable<Point2Double> points)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection and stroked state.
    /// </summary>
    public PolyQuadraticBezierSegment(IEnumerable<Point2Double> points, bool isStroked)
        : base(isStroked)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection.
    /// </summary>
    public PolyQuadraticBezierSegment(params ReadOnlySpan<Point2Double> points)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection and stroked state.
    /// </summary>
    public PolyQuadraticBezierSegment(ReadOnlySpan<Point2Double> points, bool isStroked)
        : base(isStroked)
    {
        Points = new(points);
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new PolyQuadraticBezierSegment();
    }

    internal override bool IsCurved()
    {
        return !IsEmpty();
    }

    internal override bool IsEmpty()
    {
        // Each quadratic curve needs a control point and an end point, so fewer than two points
        // draws nothing.
        return Points is null || Points.Count < 2;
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

        // Points are consumed in pairs; an odd trailing point is dropped, so 5 points give 2
        // curves.
        int pointCount2 = points.Count / 2;
        if (pointCount2 == 0)
        {
            endPoint = startPoint;
            return;
        }

        // npts is the even number of points actually used, and npts2 is its coordinate count: 2
        // curves use 4 points and 8 doubles.
        int npts = pointCount2 * 2;
        int npts2 = npts * 2;

        using ReadOnlySpanHandle<Point2Double> pointsHandle = points.AcquireSpan();
        using PooledNativeList<Point2Float> floatPoints = PooledNativeList<Point2Float>.Get();
        floatPoints.Count = npts;
        using SpanHandle<Point2Float> floatPointsSpan = floatPoints.AcquireSpan();

        fixed (Point2Double* pPoints = pointsHandle.Span)
        fixed (Point2Float* pFloatPoints = floatPointsSpan.Span)
        {
            Operators.DoubleToFloat.Invoke(
                ExtentPtr.Create<float>((float*)pFloatPoints, npts2),
                ExtentPtr.Create<double>((double*)pPoints, npts2));

            // Reinterprets each consecutive pair of float points as one quadratic segment (control
            // point, end point) without copying.
            ReadOnlySpan<Direct2D1.QuadraticBezierSegment> quadraticBeziers = floatPointsSpan.Span.Cast<Point2Float, Direct2D1.QuadraticBezierSegment>();
            sink.AddQuadraticBeziers(quadraticBeziers);
        }

        // The end point of the last whole pair, not the dropped odd point, is where the next
        // segment starts.
        endPoint = points[npts - 1];
    }
}
