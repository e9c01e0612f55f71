/*
 * Mutable value type that describes an ellipse by its center and two radii. It can be built from
 * coordinates, from a center point or from a bounding rectangle, and it compares and hashes on all
 * three fields.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

public partial struct Ellipse
    : IEquatable<Ellipse>
{
    private Point2Float center;
    public Point2Float Center
    {
        readonly get => this.center;
        set => this.center = value;
    }

    private float radiusX;
    public float RadiusX
    {
        readonly get => this.radiusX;
        set => this.radiusX = value;
    }

    private float radiusY;
    public float RadiusY
    {
        readonly get => this.radiusY;
        set => this.radiusY = value;
    }

    /// <summary>
    /// The rectangle has width and height equal to twice the radii. For example, radii 4 and 2 give
    /// an 8 by 4 box centered on the center point.
    /// </summary>
    public readonly RectFloat Bounds => RectFloat.FromCenter(this.center.X, this.center.Y, this.radiusX * 2.0f, this.radiusY * 2.0f);

    public Ellipse(float x, float y, float radius) : this(x, y, radius, radius)
    {
    }

    public Ellipse(float x, float y, float radiusX, float radiusY)
    {
        this.center = new Point2Float(x, y);
        this.radiusX = radiusX;
        this.radiusY = radiusY;
    }

    public Ellipse(Point2Float center, float radius) : this(center, radius, radius)
    {
    }

    public Ellipse(Point2Float center, float radiusX, float radiusY)
    {
        this.center = center;
        this.radiusX = radiusX;
        this.radiusY = radiusY;
    }

    /// <summary>
    /// The inverse of Bounds: half of the width and half of the height become the radii, and the
    /// rectangle's center becomes the center.
    /// </summary>
    public Ellipse(RectFloat bounds)
    {
        this.radiusX = bounds.Width / 2.0f;
        this.radiusY = bounds.Height / 2.0f;
        this.center = bounds.Center;
    }

    /// <summary>
    /// Uses float.Equals, which treats NaN as equal to NaN. The == operator compares with float ==,
    /// where NaN never matches, so an ellipse with a NaN radius equals itself here but not through
    /// ==.
    /// </summary>
    public readonly bool Equals(Ellipse other)
    {
        return this.center.Equals(other.center)
            && this.radiusX.Equals(other.radiusX)
            && this.radiusY.Equals(other.radiusY);
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    public static bool operator ==(Ellipse a, Ellipse b)
    {
        return a.center == b.center
            && a.radiusX == b.radiusX
            && a.radiusY == b.radiusY;
    }

    public static bool operator !=(Ellipse a, Ellipse b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Hashes the same three fields that Equals compares, so ellipses that are equal by Equals
    /// produce the same hash.
    /// </summary>
    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            this.center.GetHashCode(),
            this.radiusX.GetHashCode(),
            this.radiusY.GetHashCode());
    }
}
