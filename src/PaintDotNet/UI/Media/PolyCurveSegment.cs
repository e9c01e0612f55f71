/*
 * Streams a smooth curve through a list of points into a geometry sink. The segment's start point
 * is put in front of the stored points, and that sequence is turned into cubic Béziers by treating
 * it as a cardinal spline. The Béziers are then narrowed from double to float and handed to the
 * sink in one call. Every constructor fills the Points dependency property, and CreateInstanceCore
 * starts from an empty collection. Zero points emit nothing and one point emits a straight line;
 * IsCurved and IsEmpty mirror these cases.
 */
using Microsoft.Win32.SafeHandles;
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
/// Represents a series of connected cubic <see cref="BezierSegment"/> objects.
/// </summary>
public sealed class PolyCurveSegment
    : PathSegment
{
    /// <summary>
    /// Identifies the <see cref="Points" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(
        nameof(Points),
        typeof(PointCollection),
        typeof(PolyCurveSegment),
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
    public PolyCurveSegment()
    {
        Points = [];
    }

    /// <summary>
    /// Constructs an instance given the point collection.
    /// </summary>
    public PolyCurveSegment(IEnumerable<Point2Double> points)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection and stroked state.
    /// </summary>
    public PolyCurveSegment(IEnumerable<Point2Double> points, bool isStroked)
        : base(isStroked)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection.
    /// </summary>
    public PolyCurveSegment(params ReadOnlySpan<Point2Double> points)
    {
        Points = new(points);
    }

    /// <summary>
    /// Constructs an instance given the point collection and stroked state.
    /// </summary>
    public PolyCurveSegment(ReadOnlySpan<Point2Double> points, bool isStroked)
        : base(isStroked)
    {
        Points = new(points);
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new PolyCurveSegment();
    }

    internal override bool IsCurved()
    {
        // True only in the case where OnStream emits Béziers, which needs two or more points; a
        // single point streams as a line.
        return Points is not null && Points.Count > 1;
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

        int npts = points.Count;

        // With no points the segment adds nothing to the sink and leaves the path position at
        // startPoint.
        if (npts == 0)
        {
            endPoint = startPoint;
            return;
        }
        else if (npts == 1)
        {
            // One point is drawn as a straight line from the start point rather than a spline,
            // which is why IsCurved reports false for a count of one.
            endPoint = points[0];
            sink.AddLine((Point2Float)endPoint);
            return;
        }

        // Maps position 0 to the start point and position i to points[i - 1], so the spline passes
        // through where the previous segment ended; with 3 stored points the list is start, p0,
        // p1, p2.
        Point2Double Index(int i)
        {
            return i == 0
                ? startPoint
                : points[i - 1];
        }

        IPooledList<BezierSegmentDouble> beziers = BezierSplineUtil.ConvertCardinalSplineToBeziers(new FuncList<Point2Double>(1 + npts, Index));
        using ReadOnlySpanHandle<BezierSegmentDouble> beziersHandle = ((ISpannable<BezierSegmentDouble>)beziers).AcquireSpan();
        int bezierCount = ((IPinnableList<BezierSegmentDouble>)beziers).Count;
        // Each Bézier is read as six doubles (three 2D points), so the conversion treats the span
        // as one flat double array; 3 Béziers give 18 values.
        int bezierDoubleCount = bezierCount * 6;

        using PooledNativeList<Direct2D1.BezierSegment> floatBeziers = PooledNativeList<Direct2D1.BezierSegment>.Get();
        // Count is set before AcquireSpan so the destination span is exactly bezierCount long,
        // matching the source span.
        floatBeziers.Count = bezierCount;
        using SpanHandle<Direct2D1.BezierSegment> floatBezierSpan = floatBeziers.AcquireSpan();

        // Both spans are pinned because the conversion below works on raw pointers cast to float
        // and double runs.
        fixed (BezierSegmentDouble* pBeziers = beziersHandle.Span)
        fixed (Direct2D1.BezierSegment* pFloatBeziers = floatBezierSpan.Span)
        {
            Operators.DoubleToFloat.Invoke(
                ExtentPtr.Create<float>((float*)pFloatBeziers, bezierDoubleCount),
                ExtentPtr.Create<double>((double*)pBeziers, bezierDoubleCount));

            sink.AddBeziers(floatBezierSpan.Span);
        }

        // The end point is taken straight from the last stored point, and the next segment starts
        // from it.
        endPoint = points[npts - 1];
    }
}
