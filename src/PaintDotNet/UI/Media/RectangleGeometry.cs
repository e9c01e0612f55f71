using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Serialization;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Media;
using System;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Represents a rectangular geometric shape.
/// </summary>
public sealed class RectangleGeometry
    : Geometry
{
    /// <summary>
    /// Identifies the <see cref="Rect" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty RectProperty = DependencyProperty.Register(
        nameof(Rect),
        typeof(RectDouble),
        typeof(RectangleGeometry),
        new PropertyMetadata(RectDouble.BoxedZero));

    /// <summary>
    /// Identifies the <see cref="RadiusX" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty RadiusXProperty = DependencyProperty.Register(
        nameof(RadiusX),
        typeof(double),
        typeof(RectangleGeometry),
        new PropertyMetadata(0.0.GetBoxed()));

    /// <summary>
    /// Identifies the <see cref="RadiusY" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty RadiusYProperty = DependencyProperty.Register(
        nameof(RadiusY),
        typeof(double),
        typeof(RectangleGeometry),
        new PropertyMetadata(0.0.GetBoxed()));

    /// <summary>
    /// Gets the rectangle for this instance.
    /// </summary>
    public RectDouble Rect
    {
        get => (RectDouble)GetValue(RectProperty).NotNull();
        set => SetValue(RectProperty, value);
    }

    /// <summary>
    /// Gets the x-radius
    /// </summary>
    public double RadiusX
    {
        get => (double)GetValue(RadiusXProperty).NotNull();
        set => SetValue(RadiusXProperty, value.GetBoxed());
    }

    /// <summary>
    /// Gets the y-radius
    /// </summary>
    public double RadiusY
    {
        get => (double)GetValue(RadiusYProperty).NotNull();
        set => SetValue(RadiusYProperty, value.GetBoxed());
    }

    /// <summary>
    /// Creates an empty instance.
    /// </summary>
    public RectangleGeometry()
    {
    }

    /// <summary>
    /// Creates a rectangle geometry from the rectangle.
    /// This instance will not have any rounding.
    /// </summary>
    public RectangleGeometry(RectDouble rect)
    {
        Rect = rect;
    }

    /// <summary>
    /// Creates a rectangle geometry from the rectangle, with rounding.
    /// </summary>
    public RectangleGeometry(RectDouble rect, double radiusX, double radiusY)
        : this(rect)
    {
        RadiusX = radiusX;
        RadiusY = radiusY;
    }

    /// <summary>
    /// Creates a rectangle geometry from the rectangle, with rounding and a transform.
    /// </summary>
    public RectangleGeometry(RectDouble rect, double radiusX, double radiusY, Transform transform)
        : this(rect, radiusX, radiusY)
    {
        Transform = transform;
    }

    /// <inheritdoc/>
    protected override Freezable CreateInstanceCore()
    {
        return new RectangleGeometry();
    }

    /// <inheritdoc/>
    private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        var factory = services.GetRequiredService<Direct2D1.IDirect2DFactory>();

        RectDouble rect = Rect;
        double radiusX = RadiusX;
        double radiusY = RadiusY;

        RectFloat rectf = (RectFloat)rect;

        // Both radii must be exactly zero to use a plain rectangle; any nonzero radius, even on
        // one axis, makes a rounded rectangle.
        return radiusX == 0 && radiusY == 0
            ? factory.CreateRectangleGeometry(rectf)
            : factory.CreateRoundedRectangleGeometry(new RoundedRect(rectf, (float)radiusX, (float)radiusY));
    }

    /// <inheritdoc/>
    public override RectDouble Bounds
    {
        get
        {
            RectDouble rect = Rect;

            // An empty rectangle has empty bounds whatever the transform.
            if (rect.IsEmpty)
            {
                return RectDouble.Empty;
            }

            if (Transform.IsIdentity)
            {
                return rect;
            }

            // For a square-cornered rectangle, transforming its corners gives the exact bounds;
            // rounded corners fall back to the general geometry computation.
            if (!IsRounded())
            {
                return Transform.Value.Transform(rect);
            }

            return base.Bounds;
        }
    }

    /// <summary>
    /// Returns null when corners are rounded, so the caller must use the slower exact bounds path.
    /// </summary>
    internal override RectDouble? TryGetFastSimpleBoundsTransform(in Matrix3x2Double matrix)
    {
        // Same test as IsRounded.
        if (RadiusX != 0 || RadiusY != 0)
        {
            return null;
        }

        RectDouble rect = Rect;
        return matrix.Transform(rect);
    }

    /// <inheritdoc/>
    public override bool IsEmpty => Rect.IsEmpty;

    /// <inheritdoc/>
    public override bool IsInfinite => !Rect.IsFinite;

    /// <inheritdoc/>
    public override bool MayHaveCurves()
    {
        return IsRounded();
    }

    /// <inheritdoc/>
    public override bool MayHaveHollowSegments()
    {
        // A rectangle is a single closed filled figure, so it never has unfilled segments.
        return false;
    }

    public bool IsRounded()
    {
        return RadiusX != 0 || RadiusY != 0;
    }

    /// <inheritdoc/>
    private protected override bool FillContains(Point2Double hitPoint, double? tolerance)
    {
        // The direct containment and area shortcuts apply only to an untransformed square-cornered
        // rectangle; anything else goes through the general geometry path.
        if (!IsRounded() && Transform.IsIdentity)
        {
            return Rect.Contains(hitPoint);
        }

        return base.FillContains(hitPoint, tolerance);
    }

    /// <inheritdoc/>
    private protected override double GetArea(double? tolerance)
    {
        if (!IsRounded() && Transform.IsIdentity)
        {
            // Exact width times height, so tolerance is not needed here.
            return Rect.Area;
        }

        return base.GetArea(tolerance);
    }
}
