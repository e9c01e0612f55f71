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
/// Represents a 2D point over <see cref="long"/>.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Point2Int64>))]
[ValueSerializer(typeof(ParsableValueSerializer<Point2Int64>))]
[DebuggerDisplay("{X},{Y}")]
public partial struct Point2Int64
    : IEquatable<Point2Int64>,
      IFormattable,
      IParsable<Point2Int64>,
      IPoint2<Point2Int64, long>
{
    /// <summary>
    /// The indexer reinterprets this struct as two longs, so x must stay first, y second, and no
    /// other fields may be added.
    /// </summary>
    internal long x;
    internal long y;

    /// <summary>
    /// Shared cached singleton of <see cref="Point2Int64.Zero"/>.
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
    public static Point2Int64 Zero => default;

    /// <summary>
    /// Initializes a new instance of the <see cref="Point2Int64"/> structure using the specified
    /// coordinates.
    /// </summary>
    /// <param name="x">The horizontal position of the point.</param>
    /// <param name="y">The vertical position of the point.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Point2Int64(long x, long y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Lets generic code constrained to IPoint2, such as Point2Impl, build values; other callers
    /// use the constructor.
    /// </summary>
    static Point2Int64 IPoint2<Point2Int64, long>.Create(long x, long y) =>
        new Point2Int64(x, y);

    /// <summary>
    /// Implicit because every int fits in a long, so no value changes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Point2Int64(Point2Int32 point) => new Point2Int64(
        point.x,
        point.y);

    // -- FromPoint
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Point2Int64(Point point) => new Point2Int64(
        point.X,
        point.Y);

    /// <summary>
    /// Explicit because it narrows: in an unchecked context only the low 32 bits survive, so
    /// 4,294,967,297 becomes 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point(Point2Int64 point) => new Point(
        (int)point.x,
        (int)point.y);

    /// <summary>
    /// Implicit although lossy: float is exact only up to 2^24, so a long such as 2^40 + 1 rounds
    /// to 2^40.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator PointF(Point2Int64 point) => new PointF(
        point.x,
        point.y);

    // -- ToPoint

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(Point2Double point) => new Point2Int64(
        (long)point.x,
        (long)point.y);

    /// <summary>
    /// Each coordinate rounds up on its own: (2.1, -2.5) becomes (3, -2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Ceiling(Point2Double pt) => new Point2Int64(
        (long)Math.Ceiling(pt.x),
        (long)Math.Ceiling(pt.y));

    /// <summary>
    /// Rounds toward negative infinity, so -2.5 becomes -3, whereas the cast gives -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Floor(Point2Double pt) => new Point2Int64(
        (long)Math.Floor(pt.x),
        (long)Math.Floor(pt.y));

    /// <summary>
    /// Midpoints round away from zero unless a mode is given: -2.5 gives -3, while
    /// MidpointRounding.ToEven gives -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Round(Point2Double pt, MidpointRounding mode = MidpointRounding.AwayFromZero) => new Point2Int64(
        (long)Math.Round(pt.x, mode),
        (long)Math.Round(pt.y, mode));

    /// <summary>
    /// Gives the same result as the explicit cast, but names the rounding rule at the call site.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Truncate(Point2Double pt) => new Point2Int64(
        (long)Math.Truncate(pt.x),
        (long)Math.Truncate(pt.y));

    // -- ToPoint
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(Point2Float point) => new Point2Int64(
        (long)point.x,
        (long)point.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Floor(Point2Float pt) => new Point2Int64(
        (long)MathF.Floor(pt.x),
        (long)MathF.Floor(pt.y));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Ceiling(Point2Float pt) => new Point2Int64(
        (long)MathF.Ceiling(pt.x),
        (long)MathF.Ceiling(pt.y));

    /// <summary>
    /// Uses the same midpoint default as the double overload, so 0.5f rounds to 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Round(Point2Float pt, MidpointRounding mode = MidpointRounding.AwayFromZero) => new Point2Int64(
        (long)MathF.Round(pt.x, mode),
        (long)MathF.Round(pt.y, mode));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Truncate(Point2Float pt) => new Point2Int64(
        (long)MathF.Truncate(pt.x),
        (long)MathF.Truncate(pt.y));

    // -- ToPoint
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(SizeInt32 size) => new Point2Int64(
        size.width,
        size.height);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(SizeInt64 size) => new Point2Int64(
        size.width,
        size.height);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(System.Drawing.Size size) => new Point2Int64(
        size.Width,
        size.Height);

    /// <summary>
    /// Narrows like the cast to Point: in an unchecked context only the low 32 bits of each
    /// coordinate are kept.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator System.Drawing.Size(Point2Int64 point) => new System.Drawing.Size(
        (int)point.x,
        (int)point.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(Vector2Int32 vec) => new Point2Int64(
        vec.x,
        vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(Vector2Int64 vec) => new Point2Int64(
        vec.x,
        vec.y);

    /// <summary>
    /// Fractions truncate toward zero, so (1.9, -1.9) becomes (1, -1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point2Int64(System.Numerics.Vector2 vec) => new Point2Int64(
        (long)vec.X,
        (long)vec.Y);

    /// <summary>
    /// Loses precision for coordinates beyond 2^24, since float cannot hold every such long
    /// exactly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator System.Numerics.Vector2(Point2Int64 pt) => new System.Numerics.Vector2(
        pt.x,
        pt.y);

    /// <summary>
    /// Point plus vector gives a point. In an unchecked context a coordinate past long.MaxValue
    /// wraps to a negative value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 operator +(Point2Int64 lhs, Vector2Int64 rhs) => new Point2Int64(
        lhs.x + rhs.x,
        lhs.y + rhs.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 operator -(Point2Int64 lhs, Vector2Int64 rhs) => new Point2Int64(
        lhs.x - rhs.x,
        lhs.y - rhs.y);

    /// <summary>
    /// In an unchecked context, negating long.MinValue leaves it unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 operator -(Point2Int64 pt) => new(
        -pt.x,
        -pt.y);

    /// <summary>
    /// The difference of two points is the vector from rhs to lhs: (5,3) - (2,1) = (3,2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator -(Point2Int64 lhs, Point2Int64 rhs) => new Vector2Int64(
        lhs.x - rhs.x,
        lhs.y - rhs.y);
    /// <summary>
    /// Offsets the specified coordinates using the specified <see cref="Vector2Int64"/>
    /// </summary>
    /// <param name="pt">The point to offset.</param>
    /// <param name="offset">The <see cref="Vector2Int64"/> to use for the offset.</param>
    /// <returns>The offset <see cref="Point2Int64"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Offset(Point2Int64 pt, Vector2Int64 offset) => Offset(pt, offset.x, offset.y);

    /// <summary>
    /// Offsets the specified coordinates using the specified deltas.
    /// </summary>
    /// <param name="pt">The point to offset.</param>
    /// <param name="dx">The delta for the first coordinate.</param>
    /// <param name="dy">The delta for the second coordinate.</param>
    /// <returns>The offset <see cref="Point2Int64"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Offset(Point2Int64 pt, long dx, long dy) => new Point2Int64(
        pt.x + dx,
        pt.y + dy);

    /// <summary>
    /// Treats the coordinates of offset as a displacement, the same as Offset(pt, offset.x,
    /// offset.y).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 Offset(Point2Int64 pt, Point2Int64 offset) => new Point2Int64(
        pt.x + offset.x,
        pt.y + offset.y);

    /// <summary>
    /// Gets or sets the horizontal position of this point.
    /// </summary>
    public long X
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
    public long Y
    {
        readonly get => this.y;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.y = value;
    }

    /// <summary>
    /// Gets a value that indicates whether this <see cref="Point2Int64"/> is the origin.
    /// </summary>
    public readonly bool IsZero
    {
        // Gives the same result as comparing with Zero.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.x == 0L && this.y == 0L;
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
    public long this[int index]
    {
        // Index 0 is x and index 1 is y. Any other index throws IndexOutOfRangeException from the
        // span bounds check.
        readonly get => ReadOnlySpanExtensions.Cast<Point2Int64, long>(MemoryMarshal.CreateReadOnlySpan(in this, 1))[index];
        // The span aliases this instance, so the write lands in the struct itself. It needs a
        // writable variable.
        set => SpanExtensions.Cast<Point2Int64, long>(MemoryMarshal.CreateSpan(ref this, 1))[index] = value;
    }
}
