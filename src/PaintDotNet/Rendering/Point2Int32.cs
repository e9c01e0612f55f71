using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// Represents a 2D point over <see cref="int"/>.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Point2Int32>))]
[ValueSerializer(typeof(ParsableValueSerializer<Point2Int32>))]
[DebuggerDisplay("{X},{Y}")]
public partial struct Point2Int32
    : IEquatable<Point2Int32>,
      IFormattable,
      IParsable<Point2Int32>,
      IPoint2<Point2Int32, int>
{
    /// <summary>
    /// The indexer reinterprets this struct as two ints, so x must stay first, y second, and no
    /// other fields may be added.
    /// </summary>
    internal int x;
    internal int y;

    /// <summary>
    /// Shared cached singleton of <see cref="Point2Int32.Zero"/>.
    /// </summary>
    private static readonly object? boxedZero = Zero;

    /// <summary>
    /// Returns the same boxed object every time, so callers that need the origin as an object avoid
    /// a new allocation.
    /// </summary>
    public static object? BoxedZero => boxedZero;

    /// <summary>
    /// Returns a structure that represents the origin, (0,0).
    /// </summary>
    public static Point2Int32 Zero => default;

    /// <summary>
    /// Initializes a new instance of the <see cref="Point2Int32"/> structure using the specified
    /// coordinates.
    /// </summary>
    /// <param name="x">The horizontal position of the point.</param>
    /// <param name="y">The vertical position of the point.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Point2Int32(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Lets generic code constrained to IPoint2, such as Point2Impl, build values; other callers
    /// use the constructor.
    /// </summary>
    static Point2Int32 IPoint2<Point2Int32, int>.Create(int x, int y) =>
        new Point2Int32(x, y);

    /// <summary>
    /// Implicit in both directions because both types hold two ints, so no value changes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Point2Int32(Point point) => new Point2Int32(
        point.X,
        point.Y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Point(Point2Int32 point) => new Point(
        point.x,
        point.y);

    /// <summary>
    /// Implicit although lossy: float holds integers exactly only up to 2^24, so 16,777,217 becomes
    /// 16,777,216.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator PointF(Point2Int32 point) => new PointF(
        point.x,
        point.y);

    // -- ToPoint

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(Point2Int64 point) => new Point2Int32(
        (int)point.x,
        (int)point.y);

    /// <summary>
    /// The cast truncates toward zero, so (2.7, -2.7) becomes (2, -2). Use Floor, Ceiling or Round
    /// for other rounding.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(Point2Double point) => new Point2Int32(
        (int)point.x,
        (int)point.y);

    /// <summary>
    /// Each coordinate rounds up on its own: (2.1, -2.5) becomes (3, -2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Ceiling(Point2Double pt) => new Point2Int32(
        (int)Math.Ceiling(pt.x),
        (int)Math.Ceiling(pt.y));

    /// <summary>
    /// Rounds toward negative infinity, so -2.5 becomes -3, whereas the cast gives -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Floor(Point2Double pt) => new Point2Int32(
        (int)Math.Floor(pt.x),
        (int)Math.Floor(pt.y));

    /// <summary>
    /// Midpoints round away from zero unless a mode is given: 2.5 gives 3 and -2.5 gives -3, while
    /// MidpointRounding.ToEven gives 2 and -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Round(Point2Double pt, MidpointRounding mode = MidpointRounding.AwayFromZero) => new Point2Int32(
        (int)Math.Round(pt.x, mode),
        (int)Math.Round(pt.y, mode));

    /// <summary>
    /// Gives the same result as the explicit cast, but names the rounding rule at the call site.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Truncate(Point2Double pt) => new Point2Int32(
        (int)Math.Truncate(pt.x),
        (int)Math.Truncate(pt.y));

    // -- ToPoint
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(Point2Float point) => new Point2Int32(
        (int)point.x,
        (int)point.y);

    /// <summary>
    /// Float counterpart of Floor(Point2Double), so -0.5f becomes -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Floor(Point2Float pt) => new Point2Int32(
        (int)MathF.Floor(pt.x),
        (int)MathF.Floor(pt.y));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Ceiling(Point2Float pt) => new Point2Int32(
        (int)MathF.Ceiling(pt.x),
        (int)MathF.Ceiling(pt.y));

    /// <summary>
    /// Uses the same midpoint default as the double overload, so 0.5f rounds to 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Round(Point2Float pt, MidpointRounding mode = MidpointRounding.AwayFromZero) => new Point2Int32(
        (int)MathF.Round(pt.x, mode),
        (int)MathF.Round(pt.y, mode));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Truncate(Point2Float pt) => new Point2Int32(
        (int)MathF.Truncate(pt.x),
        (int)MathF.Truncate(pt.y));

    // -- ToPoint
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(SizeInt32 size) => new Point2Int32(
        size.width,
        size.height);

    /// <summary>
    /// Width maps to x and height to y. In an unchecked context the long-to-int casts keep only the
    /// low 32 bits, so 4,294,967,297 becomes 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(SizeInt64 size) => new Point2Int32(
        (int)size.width,
        (int)size.height);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(System.Drawing.Size size) => new Point2Int32(
        size.Width,
        size.Height);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator System.Drawing.Size(Point2Int32 point) => new System.Drawing.Size(
        point.x,
        point.y);

    /// <summary>
    /// Reads the vector as a point measured from the origin.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(Vector2Int32 vec) => new Point2Int32(
        vec.x,
        vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(Vector2Int64 vec) => new Point2Int32(
        (int)vec.x,
        (int)vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator System.Numerics.Vector2(Point2Int32 pt) => new System.Numerics.Vector2(
        pt.x,
        pt.y);

    /// <summary>
    /// Fractions truncate toward zero, as with the Point2Float cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int32(System.Numerics.Vector2 vec) => new Point2Int32(
        (int)vec.X,
        (int)vec.Y);

    /// <summary>
    /// Point plus vector gives a point. In an unchecked context a coordinate past int.MaxValue
    /// wraps to a negative value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 operator +(Point2Int32 lhs, Vector2Int32 rhs) => new Point2Int32(
        lhs.x + rhs.x,
        lhs.y + rhs.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 operator -(Point2Int32 lhs, Vector2Int32 rhs) => new Point2Int32(
        lhs.x - rhs.x,
        lhs.y - rhs.y);

    /// <summary>
    /// In an unchecked context, negating int.MinValue leaves it unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 operator -(Point2Int32 pt) => new(
        -pt.x,
        -pt.y);

    /// <summary>
    /// The difference of two points is the vector from rhs to lhs: (5,3) - (2,1) = (3,2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator -(Point2Int32 lhs, Point2Int32 rhs) => new Vector2Int32(
        lhs.x - rhs.x,
        lhs.y - rhs.y);

    /// <summary>
    /// Offsets the specified coordinates using the specified <see cref="Vector2Int32"/>
    /// </summary>
    /// <param name="pt">The point to offset.</param>
    /// <param name="offset">The <see cref="Vector2Int32"/> to use for the offset.</param>
    /// <returns>The offset <see cref="Point2Int32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Offset(Point2Int32 pt, Vector2Int32 offset) => Offset(pt, offset.x, offset.y);

    /// <summary>
    /// Offsets the specified coordinates using the specified deltas.
    /// </summary>
    /// <param name="pt">The point to offset.</param>
    /// <param name="dx">The delta for the first coordinate.</param>
    /// <param name="dy">The delta for the second coordinate.</param>
    /// <returns>The offset <see cref="Point2Int32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Offset(Point2Int32 pt, int dx, int dy) => new Point2Int32(
        pt.x + dx,
        pt.y + dy);

    /// <summary>
    /// Treats the coordinates of offset as a displacement, the same as Offset(pt, offset.x,
    /// offset.y).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 Offset(Point2Int32 pt, Point2Int32 offset) => new Point2Int32(
        pt.x + offset.x,
        pt.y + offset.y);

    /// <summary>
    /// Gets or sets the horizontal position of this point.
    /// </summary>
    public int X
    {
        readonly get => this.x;
        // This is a mutable struct: setting X on a copy, such as one returned by a property,
        // leaves the original unchanged.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.x = value;
    }

    /// <summary>
    /// Gets or sets the vertical position of this point.
    /// </summary>
    public int Y
    {
        readonly get => this.y;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.y = value;
    }

    /// <summary>
    /// Gets a value that indicates whether this <see cref="Point2Int32"/> is the origin.
    /// </summary>
    public readonly bool IsZero
    {
        // Gives the same result as comparing with Zero.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.x == 0 && this.y == 0;
    }

    /// <summary>
    /// Gets or sets a coordinate using indexing.
    /// </summary>
    /// <param name="index">The index of the value.</param>
    /// <returns>
    /// <inheritdoc cref="Vector2Int64.this[int]" path="/returns"/>
    /// </returns>
    /// <exception cref="IndexOutOfRangeException">
    /// <inheritdoc cref="Vector2Int64.this[int]" path="/exception"/>
    /// </exception>
    public int this[int index]
    {
        // Index 0 is x and index 1 is y. Any other index throws IndexOutOfRangeException from the
        // span bounds check.
        readonly get => ReadOnlySpanExtensions.Cast<Point2Int32, int>(MemoryMarshal.CreateReadOnlySpan(in this, 1))[index];
        // The span aliases this instance, so the write lands in the struct itself. It needs a
        // writable variable, not a readonly one.
        set => SpanExtensions.Cast<Point2Int32, int>(MemoryMarshal.CreateSpan(ref this, 1))[index] = value;
    }
}
