/*
 * Defines a mutable three-component integer point with conversions from 64-bit and floating-point
 * points and vectors, point and vector arithmetic, equality, hashing, and text parsing and
 * formatting. Casts from wider or floating types narrow each component on its own, while Ceiling,
 * Floor, Round and Truncate first round in floating point and then cast. Parsing and formatting go
 * through the generic Point3Impl helper, which builds instances through the IPoint3 interface and
 * its explicit static Create. The indexer reads the struct as three consecutive ints, so it
 * depends on the fields staying in x, y, z order.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// Represents a 3D point with <see cref="int"/> coordinates.
/// </summary>
[Serializable]
[DebuggerDisplay("{X},{Y},{Z}")]
[TypeConverter(typeof(ParsableTypeConverter<Point3Int32>))]
[ValueSerializer(typeof(ParsableValueSerializer<Point3Int32>))]
public struct Point3Int32
    : IEquatable<Point3Int32>,
      IFormattable,
      IParsable<Point3Int32>,
      IPoint3<Point3Int32, int>
{
    /// <summary>
    /// Declaration order matters: the indexer maps index 0 to x, 1 to y and 2 to z by
    /// reinterpreting the struct's memory.
    /// </summary>
    internal int x;
    internal int y;
    internal int z;

    /// <summary>
    /// One boxed default instance, so callers that need zero as an object can reuse it instead of
    /// boxing each time.
    /// </summary>
    private static readonly object boxedZero = default(Point3Int32);

    public static object BoxedZero
    {
        // Falls back to boxing a fresh default when the cached field reads null.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero ?? default(Point3Int32);
    }

    public static Point3Int32 Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// Each component is cast with (int), which in an unchecked context keeps the low 32 bits, so
    /// an x of 4294967297 becomes 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point3Int32(Point3Int64 pt) => new Point3Int32((int)pt.x, (int)pt.y, (int)pt.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point3Int32(Vector3Int32 vec)
    {
        return new Point3Int32(vec.x, vec.y, vec.z);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point3Int32(Vector3Int64 vec)
    {
        return new Point3Int32((int)vec.x, (int)vec.y, (int)vec.z);
    }

    /// <summary>
    /// A plain cast truncates toward zero, so (2.7, -2.7, 0.5) becomes (2, -2, 0).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point3Int32(Point3Double point)
    {
        return new Point3Int32((int)point.x, (int)point.y, (int)point.z);
    }

    /// <summary>
    /// Rounds each component up before the cast, so (-1.5, 1.2, 3.0) becomes (-1, 2, 3).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Ceiling(Point3Double pt)
    {
        return new Point3Int32(
            (int)Math.Ceiling(pt.x),
            (int)Math.Ceiling(pt.y),
            (int)Math.Ceiling(pt.z));
    }

    /// <summary>
    /// Rounds each component down before the cast, so (-1.5, 1.2, 3.0) becomes (-2, 1, 3).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Floor(Point3Double pt)
    {
        return new Point3Int32(
            (int)Math.Floor(pt.x),
            (int)Math.Floor(pt.y),
            (int)Math.Floor(pt.z));
    }

    /// <summary>
    /// The default AwayFromZero turns 2.5 into 3 and -2.5 into -3. Math.Round's own default,
    /// ToEven, would give 2 and -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Round(
        Point3Double pt,
        MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        return new Point3Int32(
            (int)Math.Round(pt.x, mode),
            (int)Math.Round(pt.y, mode),
            (int)Math.Round(pt.z, mode));
    }

    /// <summary>
    /// Gives the same result as the explicit cast; the named method only makes the rounding
    /// direction visible at the call site.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Truncate(Point3Double pt)
    {
        return new Point3Int32(
            (int)Math.Truncate(pt.x),
            (int)Math.Truncate(pt.y),
            (int)Math.Truncate(pt.z));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point3Int32(Point3Float point)
    {
        return new Point3Int32((int)point.x, (int)point.y, (int)point.z);
    }

    /// <summary>
    /// The float overloads use MathF, so the components are not widened to double before rounding.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Floor(Point3Float pt)
    {
        return new Point3Int32(
            (int)MathF.Floor(pt.x),
            (int)MathF.Floor(pt.y),
            (int)MathF.Floor(pt.z));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Ceiling(Point3Float pt)
    {
        return new Point3Int32(
            (int)MathF.Ceiling(pt.x),
            (int)MathF.Ceiling(pt.y),
            (int)MathF.Ceiling(pt.z));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Round(
        Point3Float pt,
        MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        return new Point3Int32(
            (int)MathF.Round(pt.x, mode),
            (int)MathF.Round(pt.y, mode),
            (int)MathF.Round(pt.z, mode));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Truncate(Point3Float pt)
    {
        return new Point3Int32(
            (int)MathF.Truncate(pt.x),
            (int)MathF.Truncate(pt.y),
            (int)MathF.Truncate(pt.z));
    }

    /// <summary>
    /// Adding a vector to a point yields a point; int addition wraps on overflow in an unchecked
    /// context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 operator +(Point3Int32 lhs, Vector3Int32 rhs)
    {
        return new Point3Int32(
            lhs.x + rhs.x,
            lhs.y + rhs.y,
            lhs.z + rhs.z);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 operator -(Point3Int32 lhs, Vector3Int32 rhs)
    {
        return new Point3Int32(
            lhs.x - rhs.x,
            lhs.y - rhs.y,
            lhs.z - rhs.z);
    }

    /// <summary>
    /// In an unchecked context, negating int.MinValue leaves it unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 operator -(Point3Int32 pt)
    {
        return new Point3Int32(
            -pt.x,
            -pt.y,
            -pt.z);
    }

    /// <summary>
    /// The difference of two points is a displacement vector, so (5, 2, 0) minus (1, 1, 1) gives
    /// (4, 1, -1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Int32 operator -(Point3Int32 lhs, Point3Int32 rhs)
    {
        return new Vector3Int32(
            lhs.x - rhs.x,
            lhs.y - rhs.y,
            lhs.z - rhs.z);
    }

    /// <summary>
    /// Unpacks the vector and forwards to the per-component overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Offset(Point3Int32 pt, Vector3Int32 offset)
    {
        return Offset(pt, offset.x, offset.y, offset.z);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Offset(Point3Int32 pt, int dx, int dy, int dz)
    {
        return new Point3Int32(
            pt.x + dx,
            pt.y + dy,
            pt.z + dz);
    }

    /// <summary>
    /// Treats the second point as a displacement, giving the same result as adding the equivalent
    /// vector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Offset(Point3Int32 pt, Point3Int32 offset)
    {
        return new Point3Int32(
            pt.x + offset.x,
            pt.y + offset.y,
            pt.z + offset.z);
    }

    public int X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    public int Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    public int Z
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => z;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => z = value;
    }

    public readonly bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == 0 && y == 0 && z == 0;
    }

    /// <summary>
    /// Gets or sets the component of this instance at a given index.
    /// </summary>
    /// <param name="index">Can be 0 to 2.</param>
    /// <returns>
    /// <list type="table">
    /// <item><term>0</term> <description>The value of <see cref="X"/>.</description></item>
    /// <item><term>1</term> <description>The value of <see cref="Y"/>.</description></item>
    /// <item><term>2</term> <description>The value of <see cref="Z"/>.</description></item>
    /// </list>
    /// </returns>
    public int this[int index]
    {
        // Views this instance as a one-element read-only span and reinterprets it as three ints.
        // The span's bounds check throws IndexOutOfRangeException for any index outside 0 to 2.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Point3Int32, int>()[index];
        // The writable span is built over ref this, so the write lands in this instance. Because
        // the setter is not readonly, it needs an assignable variable, not a copy.
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Point3Int32, int>()[index] = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Point3Int32(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Explicit static interface implementation lets generic helpers such as Point3Impl construct
    /// instances without adding another public factory.
    /// </summary>
    static Point3Int32 IPoint3<Point3Int32, int>.Create(int x, int y, int z) => new(x, y, z);

    /// <summary>
    /// Equality is component-wise through the == operator, so both Equals overloads and the
    /// operators always agree.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Point3Int32 other) => this == other;

    /// <summary>
    /// EquatableUtil handles the object case. The annotation tells callers that obj is non-null
    /// whenever the result is true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
        EquatableUtil.Equals<Point3Int32, object>(this, obj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Point3Int32 lhs, Point3Int32 rhs) =>
        lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Point3Int32 lhs, Point3Int32 rhs) => !(lhs == rhs);

    /// <summary>
    /// Combines all three components, so points that compare equal also produce equal hash codes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x, y, z);

    /// <summary>
    /// Parsing is shared with other point types through Point3Impl, so the text format stays the
    /// same across them.
    /// </summary>
    public static Point3Int32 Parse(string source) => Point3Impl<Point3Int32, int>.Parse(source);

    public static Point3Int32 Parse(string source, IFormatProvider provider) =>
        Point3Impl<Point3Int32, int>.Parse(source, provider);

    /// <summary>
    /// The TryParse overloads return false instead of throwing, with the same delegation as Parse.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point3Int32 result) =>
        Point3Impl<Point3Int32, int>.TryParse(s, out result);

    public static bool TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out Point3Int32 result) =>
        Point3Impl<Point3Int32, int>.TryParse(s, provider, out result);

    /// <summary>
    /// Passing "in this" lets the helper read the struct by reference without copying it.
    /// </summary>
    public override readonly string ToString() => Point3Impl<Point3Int32, int>.ToString(in this);

    public readonly string ToString(IFormatProvider provider) =>
        Point3Impl<Point3Int32, int>.ToString(in this, provider);

    public readonly string ToString(string format, IFormatProvider provider) =>
        Point3Impl<Point3Int32, int>.ToString(in this, format, provider);
}
