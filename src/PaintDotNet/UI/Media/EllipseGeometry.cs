/*
 * Describes an ellipse by a center and two radii stored as dependency properties, with an optional
 * transform. The many constructors funnel into the center-and-radii constructor, and the
 * transform-taking ones set Transform afterward. To draw, the values are narrowed to single
 * precision and handed to the Direct2D factory from the service provider. Bounds is computed
 * directly when there is no transform and is otherwise left to the base geometry.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using System.Windows;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.UI.Media;

/// <summary>
/// An ellipse consisting of a center point, a radius on the x-axis, and a radius on the y-axis.
/// </summary>
public sealed class EllipseGeometry
    : Geometry
{
    public static readonly DependencyProperty CenterProperty =
        DependencyProperty.Register(
            nameof(Center),
            typeof(Point2Double),
            typeof(EllipseGeometry),
            new PropertyMetadata(
                Point2Double.BoxedZero));

    public static readonly DependencyProperty RadiusXProperty =
        DependencyProperty.Register(
            nameof(RadiusX),
            typeof(double),
            typeof(EllipseGeometry),
            new PropertyMetadata(
                0.0.GetBoxed()));

    public static readonly DependencyProperty RadiusYProperty =
        DependencyProperty.Register(
            nameof(RadiusY),
            typeof(double),
            typeof(EllipseGeometry),
            new PropertyMetadata(
                0.0.GetBoxed()));

    public EllipseGeometry()
    {
    }

    /// <summary>
    /// Takes the rectangle's center and half its size: a rect at (10, 20) of 100 by 50 gives radii
    /// 50 and 25 centered at (60, 45).
    /// </summary>
    public EllipseGeometry(RectDouble rect)
    {
        this.Center = rect.Center;
        this.RadiusX = rect.Width * 0.5;
        this.RadiusY = rect.Height * 0.5;
    }

    internal EllipseGeometry(EllipseDouble ellipse)
    {
        this.Center = ellipse.Center;
        this.RadiusX = ellipse.RadiusX;
        this.RadiusY = ellipse.RadiusY;
    }

    /// <summary>
    /// A single radius makes a circle by passing it as both radii.
    /// </summary>
    public EllipseGeometry(double centerX, double centerY, double radius)
        : this(centerX, centerY, radius, radius)
    {
    }

    public EllipseGeometry(double centerX, double centerY, double radiusX, double radiusY)
        : this(new Point2Double(centerX, centerY), radiusX, radiusY)
    {
    }

    public EllipseGeometry(Point2Double center, double radius)
        : this(center, radius, radius)
    {
    }

    public EllipseGeometry(Point2Double center, double radiusX, double radiusY)
    {
        this.Center = center;
        this.RadiusX = radiusX;
        this.RadiusY = radiusY;
    }

    public EllipseGeometry(double centerX, double centerY, double radius, Transform? transform)
        : this(centerX, centerY, radius, radius, transform)
    {
    }

    public EllipseGeometry(double centerX, double centerY, double radiusX, double radiusY, Transform? transform)
        : this(new Point2Double(centerX, centerY), radiusX, radiusY, transform)
    {
    }

    public EllipseGeometry(Point2Double center, double radius, Transform? transform)
        : this(center, radius, radius, transform)
    {
    }

    /// <summary>
    /// Sets Transform after the center-and-radii constructor has stored the shape.
    /// </summary>
    public EllipseGeometry(Point2Double center, double radiusX, double radiusY, Transform? transform)
        : this(center, radiusX, radiusY)
    {
        this.Transform = transform;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new EllipseGeometry();
    }

    private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        IDirect2DFactory d2DFactory1 = services.GetRequiredService<IDirect2DFactory>();
        Point2Double center = this.Center;
        double radiusX = this.RadiusX;
        double radiusY = this.RadiusY;
        // Doubles are narrowed to floats here, so precision beyond single precision is lost in the
        // device geometry; the transform is not applied in this method.
        Ellipse ellipse = new((Point2Float)center, (float)radiusX, (float)radiusY);
        return d2DFactory1.CreateEllipseGeometry(ellipse);
    }

    public override RectDouble Bounds
    {
        get
        {
            if (this.Transform.IsIdentity)
            {
                // Without a transform the box is the center plus or minus each radius: center (5,
                // 5) with radii 3 and 2 gives width 6 and height 4, spanning 2..8 by 3..7.
                return RectDouble.FromCenter(this.Center, this.RadiusX * 2, this.RadiusY * 2);
            }
            else
            {
                // Any other transform falls back to the base geometry's general bounds.
                return base.Bounds;
            }
        }
    }

    /// <summary>
    /// Reported as never empty, even with zero radii.
    /// </summary>
    public override bool IsEmpty => false;

    /// <summary>
    /// Infinite only when both radii are infinite; one infinite radius alone does not count.
    /// </summary>
    public override bool IsInfinite => double.IsInfinity(this.RadiusX) && double.IsInfinity(this.RadiusY);

    /// <summary>
    /// An ellipse outline is made of curves.
    /// </summary>
    public override bool MayHaveCurves()
    {
        return true;
    }

    /// <summary>
    /// The outline is a single closed figure with no hollow segments.
    /// </summary>
    public override bool MayHaveHollowSegments()
    {
        return false;
    }

    /// <summary>
    /// Gets or sets the center of the ellipse.
    /// </summary>
    public Point2Double Center
    {
        get => (Point2Double)GetValue(CenterProperty).NotNull();
        set => SetValue(CenterProperty, value);
    }

    /// <summary>
    /// Gets or sets the horizontal radius of the ellipse.
    /// </summary>
    public double RadiusX
    {
        get => (double)GetValue(RadiusXProperty).NotNull();
        set => SetValue(RadiusXProperty, value.GetBoxed());
    }

    /// <summary>
    /// Gets or sets the vertical radius of the ellipse.
    /// </summary>
    public double RadiusY
    {
        get => (double)GetValue(RadiusYProperty).NotNull();
        set => SetValue(RadiusYProperty, value.GetBoxed());
    }
}
