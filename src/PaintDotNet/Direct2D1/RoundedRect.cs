/*
 * Holds a rectangle plus the horizontal and vertical corner radii as a plain, sequentially laid
 * out value. The many constructors all funnel into the main one, building a RectFloat from a
 * position and either explicit width and height or a SizeFloat. A single radius is used for both
 * axes. Implicit conversions copy the three fields to and from RoundedRectFloat. Equality, hashing
 * and text all use the same three fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A rectangle with rounded corners: the rectangle and the radii of the ellipse quarter drawn at
/// each corner, in device-independent pixels, as the Direct2D wrappers take it.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
public partial struct RoundedRect
    : IEquatable<RoundedRect>
{
    /// <summary>
    /// Field order is rect, radiusX, radiusY; sequential layout keeps it, so the struct's memory
    /// shape follows this order.
    /// </summary>
    private RectFloat rect;
    private float radiusX;
    private float radiusY;

    public RectFloat Rect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.rect;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.rect = value;
    }

    public float RadiusX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.radiusX;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.radiusX = value;
    }

    public float RadiusY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.radiusY;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.radiusY = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RoundedRect(RectFloat rect, float radiusX, float radiusY)
    {
        // No validation: negative, zero or NaN radii and any rectangle are stored as given.
        this.rect = rect;
        this.radiusX = radiusX;
        this.radiusY = radiusY;
    }

    /// <summary>One radius for both axes: circular corners.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RoundedRect(RectFloat rect, float radius)
        : this(rect, radius, radius)
    {
    }

    /// <summary>
    /// Example: (10, 20, 100, 50, 8, 4) builds a rectangle at (10, 20) that is 100 wide and 50
    /// tall, with radiusX 8 and radiusY 4.
    /// </summary>
    public RoundedRect(float x, float y, float width, float height, float radiusX, float radiusY)
        : this(new RectFloat(x, y, width, height), radiusX, radiusY)
    {
    }

    /// <summary>
    /// Example: (10, 20, 100, 50, 8) gives the same rectangle with both radii 8.
    /// </summary>
    public RoundedRect(float x, float y, float width, float height, float radius)
        : this(new RectFloat(x, y, width, height), radius, radius)
    {
    }

    public RoundedRect(float x, float y, SizeFloat size, float radiusX, float radiusY)
        : this(new RectFloat(x, y, size.Width, size.Height), radiusX, radiusY)
    {
    }

    public RoundedRect(float x, float y, SizeFloat size, float radius)
        : this(new RectFloat(x, y, size.Width, size.Height), radius, radius)
    {
    }

    public RoundedRect(Point2Float location, float width, float height, float radiusX, float radiusY)
        : this(new RectFloat(location.X, location.Y, width, height), radiusX, radiusY)
    {
    }

    public RoundedRect(Point2Float location, float width, float height, float radius)
        : this(new RectFloat(location.X, location.Y, width, height), radius, radius)
    {
    }

    public RoundedRect(Point2Float location, SizeFloat size, float radiusX, float radiusY)
        : this(new RectFloat(location.X, location.Y, size.Width, size.Height), radiusX, radiusY)
    {
    }

    public RoundedRect(Point2Float location, SizeFloat size, float radius)
        : this(new RectFloat(location.X, location.Y, size.Width, size.Height), radius, radius)
    {
    }

    /// <summary>
    /// Copies the rectangle and both radii field for field, so converting there and back yields an
    /// equal value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RoundedRectFloat(RoundedRect rect) => new RoundedRectFloat(rect.rect, rect.radiusX, rect.radiusY);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RoundedRect(RoundedRectFloat rect) => new RoundedRect(rect.Rect, rect.RadiusX, rect.RadiusY);

    public readonly bool Equals(RoundedRect other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => obj is RoundedRect other && Equals(other);

    /// <summary>
    /// Radii are compared with float equality. A NaN radius therefore makes a value unequal to
    /// itself, while 0 and -0 compare equal. Equals(RoundedRect) and Equals(object) both inherit
    /// this through this operator.
    /// </summary>
    public static bool operator ==(RoundedRect a, RoundedRect b) => a.rect == b.rect && a.radiusX == b.radiusX && a.radiusY == b.radiusY;

    public static bool operator !=(RoundedRect a, RoundedRect b) => !(a == b);

    /// <summary>
    /// Combines the same three values that equality compares, so equal values with ordinary radii
    /// give the same hash.
    /// </summary>
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(this.rect.GetHashCode(), this.radiusX.GetHashCode(), this.radiusY.GetHashCode());

    /// <summary>
    /// Example: radii 8 and 4 print as the rectangle's own text followed by ", 8, 4".
    /// </summary>
    public override readonly string ToString() => $"{this.rect}, {this.radiusX}, {this.radiusY}";
}
