/*
 * Describes a single straight segment from StartPoint to EndPoint, with an optional Transform
 * inherited from Geometry. The Direct2D geometry is built as one open path figure. When the
 * transform is the identity, bounds and length are computed directly from the two points;
 * otherwise the base class handles them. A line encloses nothing, so its area is always zero.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

public sealed class LineGeometry : Geometry
{
    /// <summary>
    /// Both endpoints default to the origin, so an unset line is a single point at (0, 0).
    /// </summary>
    public static readonly DependencyProperty StartPointProperty =
        DependencyProperty.Register(
            nameof(StartPoint),
            typeof(Point2Double),
            typeof(LineGeometry),
            new PropertyMetadata(Point2Double.BoxedZero));

    public static readonly DependencyProperty EndPointProperty =
        DependencyProperty.Register(
            nameof(EndPoint),
            typeof(Point2Double),
            typeof(LineGeometry),
            new PropertyMetadata(Point2Double.BoxedZero));

    public LineGeometry()
    {
    }

    public LineGeometry(Point2Double startPoint, Point2Double endPoint)
    {
        this.StartPoint = startPoint;
        this.EndPoint = endPoint;
    }

    public LineGeometry(Point2Double startPoint, Point2Double endPoint, Transform transform)
        : this(startPoint, endPoint)
    {
        this.Transform = transform;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new LineGeometry();
    }

    private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        IDirect2DFactory factory = services.GetRequiredService<IDirect2DFactory>();

        Point2Double startPoint = this.StartPoint;
        Point2Double endPoint = this.EndPoint;
        IPathGeometry pathGeometry = factory.CreatePathGeometry();
        using (IGeometrySink sink = pathGeometry.Open())
        {
            // Points are narrowed to single-precision floats for Direct2D. The figure is open and
            // holds one line, so it contributes no filled area and shows only when stroked.
            sink.BeginFigure((Point2Float)startPoint, FigureBegin.Filled);
            sink.AddLine((Point2Float)endPoint);
            sink.EndFigure(FigureEnd.Open);
            sink.Close();
        }

        return pathGeometry;
    }

    public override RectDouble Bounds
    {
        get
        {
            // Without a transform, the box is just the rectangle spanned by the two points; for
            // example, (1, 2) and (4, 6) give corners (1, 2) and (4, 6). With a transform, the
            // base class measures the transformed geometry.
            if (this.Transform.IsIdentity)
            {
                return RectDouble.FromCorners(this.StartPoint, this.EndPoint);
            }
            else
            {
                return base.Bounds;
            }
        }
    }

    public override bool IsEmpty
    {
        get
        {
            return false;
        }
    }

    public override bool IsInfinite
    {
        get
        {
            return false;
        }
    }

    public override bool MayHaveCurves()
    {
        return false;
    }

    public override bool MayHaveHollowSegments()
    {
        return false;
    }

    private protected override double GetArea(double? tolerance)
    {
        return 0.0;
    }

    private protected override double GetLength(double? tolerance)
    {
        if (this.Transform.IsIdentity)
        {
            // Euclidean distance between the endpoints: from (0, 0) to (3, 4) the difference is
            // (-3, -4), whose length is 5.
            return (this.StartPoint - this.EndPoint).Length;
        }
        else
        {
            return base.GetLength(tolerance);
        }
    }

    public Point2Double StartPoint
    {
        get
        {
            return (Point2Double)GetValue(StartPointProperty).NotNull();
        }
        set
        {
            this.SetValue(StartPointProperty, value);
        }
    }

    public Point2Double EndPoint
    {
        get
        {
            return (Point2Double)GetValue(EndPointProperty).NotNull();
        }
        set
        {
            this.SetValue(EndPointProperty, value);
        }
    }
}
