/*
 * Holds a rectangle and one horizontal and one vertical corner radius as a mutable value type
 * whose equality compares every field. Each constructor overload turns its mix of location, x/y,
 * size and width/height arguments into a RectDouble. Each then passes that RectDouble and the
 * radii to the (RectDouble, radiusX, radiusY) constructor; a single radius fills both radii. The
 * explicit conversion narrows to RoundedRectFloat, and RoundedRectFloat supplies the reverse,
 * widening conversion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Rendering;

/// <summary>
/// A rectangle with rounded corners: the rectangle and the radii of the ellipse quarter drawn at
/// each corner.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct RoundedRectDouble
    : IEquatable<RoundedRectDouble>
{
    /// <summary>
    /// The rectangle whose corners are rounded; it can be replaced through Rect without touching
    /// the radii, and the radii likewise.
    /// </summary>
    private RectDouble rect;
    /// <summary>
    /// radiusX is the horizontal half-axis of each corner ellipse and radiusY the vertical one;
    /// equal values give circular corners.
    /// </summary>
    private double radiusX;
    private double radiusY;

    public RectDouble Rect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.rect;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.rect = value;
    }

    public double RadiusX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.radiusX;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.radiusX = value;
    }

    public double RadiusY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.radiusY;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.radiusY = value;
    }

    /// <summary>
    /// Every other constructor ends here; the fields take the arguments exactly as passed, with no
    /// clamping or reordering, so the properties later return the same values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RoundedRectDouble(RectDouble rect, double radiusX, double radiusY)
    {
        this.rect = rect;
        this.radiusX = radiusX;
        this.radiusY = radiusY;
    }

    /// <summary>One radius for both axes: circular corners.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RoundedRectDouble(RectDouble rect, double radius)
        : this(rect, radius, radius)
    {
    }

    /// <summary>
    /// Packs the four coordinates into a RectDouble first; for example (10, 20, 100, 50, 8, 4)
    /// gives a 100-by-50 rectangle at (10, 20) with 8-by-4 corners.
    /// </summary>
    public RoundedRectDouble(double x, double y, double width, double height, double radiusX, double radiusY)
        : this(new RectDouble(x, y, width, height), radiusX, radiusY)
    {
    }

    public RoundedRectDouble(double x, double y, double width, double height, double radius)
        : this(new RectDouble(x, y, width, height), radius, radius)
    {
    }

    public RoundedRectDouble(double x, double y, SizeDouble size, double radiusX, double radiusY)
        : this(new RectDouble(x, y, size.Width, size.Height), radiusX, radiusY)
    {
    }

    public RoundedRectDouble(double x, double y, SizeDouble size, double radius)
        : this(new RectDouble(x, y, size.Width, size.Height), radius, radius)
    {
    }

    public RoundedRectDouble(Point2Double location, double width, double height, double radiusX, double radiusY)
        : this(new RectDouble(location.X, location.Y, width, height), radiusX, radiusY)
    {
    }

    public RoundedRectDouble(Point2Double location, double width, double height, double radius)
        : this(new RectDouble(location.X, location.Y, width, height), radius, radius)
    {
    }

    public RoundedRectDouble(Point2Double location, SizeDouble size, double radiusX, double radiusY)
        : this(new RectDouble(location.X, location.Y, size.Width, size.Height), radiusX, radiusY)
    {
    }

    public RoundedRectDouble(Point2Double location, SizeDouble size, double radius)
        : this(new RectDouble(location.X, location.Y, size.Width, size.Height), radius, radius)
    {
    }

    /// <summary>Narrows the rectangle and the radii to float.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator RoundedRectFloat(RoundedRectDouble rect) => new RoundedRectFloat((RectFloat)rect.rect, (float)rect.radiusX, (float)rect.radiusY);

    /// <summary>
    /// Routes through operator ==, so Equals and == always give the same answer.
    /// </summary>
    public readonly bool Equals(RoundedRectDouble other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => obj is RoundedRectDouble other && Equals(other);

    /// <summary>
    /// Compares the rectangle with RectDouble's own operator, then each radius exactly with no
    /// tolerance; radii (8, 4) and (4, 8) on the same rectangle are unequal because the order of
    /// the radii matters.
    /// </summary>
    public static bool operator ==(RoundedRectDouble a, RoundedRectDouble b) => a.rect == b.rect && a.radiusX == b.radiusX && a.radiusY == b.radiusY;

    public static bool operator !=(RoundedRectDouble a, RoundedRectDouble b) => !(a == b);

    /// <summary>
    /// Combines the hashes of the same three fields that == compares, through HashCodeUtil.
    /// </summary>
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(this.rect.GetHashCode(), this.radiusX.GetHashCode(), this.radiusY.GetHashCode());

    /// <summary>
    /// Writes the rectangle's own text, then radiusX, then radiusY, separated by commas; this type
    /// has no parser that reads it back.
    /// </summary>
    public override readonly string ToString() => $"{this.rect}, {this.radiusX}, {this.radiusY}";
}
