using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// Holds a pair of whole numbers (Int64).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
[Serializable]
[DebuggerDisplay("x={x}, y={y}")]
[TypeConverter(typeof(ParsableTypeConverter<Vector2Int64>))]
[ValueSerializer(typeof(ParsableValueSerializer<Vector2Int64>))]
public struct Vector2Int64
    : IEquatable<Vector2Int64>,
      IFormattable,

#if NET7_0_OR_GREATER
      IParsable<Vector2Int64>,
#endif

      IVector2<Vector2Int64, long>
{
    internal long x;
    internal long y;

    /// <summary>
    /// The value of <see cref="Zero"/>, boxed.
    /// </summary>
    public static object BoxedZero { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => boxedZero; }

    private static readonly object boxedZero = Zero;

    /// <summary>
    /// An instance that has x and y equal to zero.
    /// </summary>
    public static Vector2Int64 Zero { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => default; }

    /// <summary>
    /// An instance that has both x and y equal to one.
    /// </summary>
    public static Vector2Int64 One { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => new(1L, 1L); }

    /// <summary>
    /// Converts a <see cref="Vector2Int32"/> to a <see cref="Vector2Int64"/>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector2Int64(Vector2Int32 vec)
    {
        return new Vector2Int64(vec.x, vec.y);
    }

    /// <summary>
    /// Converts a <see cref="Point2Int64"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(Point2Int64 pt)
    {
        return new Vector2Int64(pt.x, pt.y);
    }

    /// <summary>
    /// Converts a <see cref="Point2Int32"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(Point2Int32 pt)
    {
        return new Vector2Int64(pt.x, pt.y);
    }

    /// <summary>
    /// Converts a <see cref="Point"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(Point pt)
    {
        return new Vector2Int64(pt.X, pt.Y);
    }

    /// <summary>
    /// Converts a <see cref="Vector2Int64"/> to a <see cref="Point"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point(Vector2Int64 vec)
    {
        return new Point((int)vec.x, (int)vec.y);
    }

    /// <summary>
    /// Converts a <see cref="SizeInt64"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(SizeInt64 size)
    {
        return new Vector2Int64(size.width, size.height);
    }

    /// <summary>
    /// Converts a <see cref="SizeInt32"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(SizeInt32 size)
    {
        return new Vector2Int64(size.width, size.height);
    }

    /// <summary>
    /// Converts a <see cref="Size"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(Size size)
    {
        return new Vector2Int64(size.Width, size.Height);
    }

    /// <summary>
    /// Converts a <see cref="Vector2Int64"/> to a <see cref="Size"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Size(Vector2Int64 vec)
    {
        return new Size((int)vec.X, (int)vec.Y);
    }

    /// <summary>
    /// Converts a <see cref="Vector2Double"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(Vector2Double vec)
    {
        return new Vector2Int64((long)vec.x, (long)vec.y);
    }

    /// <summary>
    /// Converts a <see cref="Vector2Double"/> to a <see cref="Vector2Int64"/> by rounding up to the nearest integer.
    /// </summary>
    /// <param name="vec">The source value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Ceiling(Vector2Double vec)
    {
        return new Vector2Int64((long)Math.Ceiling(vec.x), (long)Math.Ceiling(vec.y));
    }

    /// <summary>
    /// Converts a <see cref="Vector2Double"/> to a <see cref="Vector2Int64"/> by rounding down to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Floor(Vector2Double vec)
    {
        return new Vector2Int64((long)Math.Floor(vec.x), (long)Math.Floor(vec.y));
    }

    /// <summary>
    /// Converts a <see cref="Vector2Double"/> to a <see cref="Vector2Int64"/> by rounding to the nearest integer.
    /// </summary>
    /// <param name="vec">The source value.</param>
    /// <param name="mode">The rounding mode to use.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Round(Vector2Double vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        return new Vector2Int64((long)Math.Round(vec.x, mode), (long)Math.Round(vec.y, mode));
    }

    /// <summary>
    /// Converts a <see cref="Vector2Double"/> to a <see cref="Vector2Int64"/> by dropping the fractional part.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Truncate(Vector2Double vec)
    {
        return new Vector2Int64((long)Math.Truncate(vec.x), (long)Math.Truncate(vec.y));
    }

    /// <summary>
    /// Converts a <see cref="Vector2Float"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(Vector2Float vec)
    {
        return new Vector2Int64((long)vec.x, (long)vec.y);
    }

    /// <summary>
    /// Converts a <see cref="Vector2Float"/> to a <see cref="Vector2Int64"/> by rounding up to the nearest integer.
    /// </summary>
    /// <param name="vec">The source value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Ceiling(Vector2Float vec)
    {
        return new Vector2Int64((long)MathF.Ceiling(vec.x), (long)MathF.Ceiling(vec.y));
    }

    /// <summary>
    /// Converts a <see cref="Vector2Float"/> to a <see cref="Vector2Int64"/> by rounding down to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Floor(Vector2Float vec)
    {
        return new Vector2Int64((long)MathF.Floor(vec.x), (long)MathF.Floor(vec.y));
    }

    /// <summary>
    /// Converts a <see cref="Vector2Float"/> to a <see cref="Vector2Int64"/> by rounding to the nearest integer.
    /// </summary>
    /// <param name="vec">The source value.</param>
    /// <param name="mode">The rounding mode to use.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Round(Vector2Float vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        return new Vector2Int64((long)MathF.Round(vec.x, mode), (long)MathF.Round(vec.y, mode));
    }

    /// <summary>
    /// Converts a <see cref="Vector2Float"/> to a <see cref="Vector2Int64"/> by dropping the fractional part.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Truncate(Vector2Float vec)
    {
        return new Vector2Int64((long)MathF.Truncate(vec.x), (long)MathF.Truncate(vec.y));
    }

    /// <summary>
    /// Converts a <see cref="System.Numerics.Vector2"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Int64(System.Numerics.Vector2 vec)
    {
        return new Vector2Int64((long)vec.X, (long)vec.Y);
    }

    /// <summary>
    /// Converts a <see cref="Vector2Int64"/> to a <see cref="System.Numerics.Vector2"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator System.Numerics.Vector2(Vector2Int64 vec)
    {
        return new System.Numerics.Vector2(vec.x, vec.y);
    }

    /// <summary>
    /// Converts a <see cref="Vector128{Int64}"/> to a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector2Int64(Vector128<long> vec)
    {
        return Unsafe.BitCast<Vector128<long>, Vector2Int64>(vec);
    }

    /// <summary>
    /// Converts a <see cref="Vector2Int64"/> to a <see cref="Vector128{Int64}"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector128<long>(Vector2Int64 vec)
    {
        return Unsafe.BitCast<Vector2Int64, Vector128<long>>(vec);
    }

    /// <summary>
    /// Translates a <see cref="Point2Int64"/> by a <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int64 operator +(Vector2Int64 vector, Point2Int64 point)
    {
        return new Point2Int64(point.x + vector.x, point.y + vector.y);
    }

    /// <summary>
    /// Adds two <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator +(Vector2Int64 vector1, Vector2Int64 vector2)
    {
        return new Vector2Int64(vector1.x + vector2.x, vector1.y + vector2.y);
    }

    /// <summary>
    /// Divides two <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator /(Vector2Int64 vector1, Vector2Int64 vector2)
    {
        return new Vector2Int64(vector1.x / vector2.x, vector1.y / vector2.y);
    }

    /// <summary>
    /// Divides a <see cref="Vector2Int64"/> by a single value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator /(Vector2Int64 vector1, long scalar)
    {
        return new Vector2Int64(vector1.x / scalar, vector1.y / scalar);
    }

    /// <summary>
    /// Multiplies two <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator *(Vector2Int64 vector1, Vector2Int64 vector2)
    {
        return new Vector2Int64(vector1.x * vector2.x, vector1.y * vector2.y);
    }

    /// <summary>
    /// Multiplies a <see cref="Vector2Int64"/> by a single value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator *(long scalar, Vector2Int64 vector)
    {
        return new Vector2Int64(vector.x * scalar, vector.y * scalar);
    }

    /// <summary>
    /// Multiplies a <see cref="Vector2Int64"/> by a single value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator *(Vector2Int64 vector, long scalar)
    {
        return new Vector2Int64(vector.x * scalar, vector.y * scalar);
    }

    /// <summary>
    /// Subtracts two <see cref="Vector2Int64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator -(Vector2Int64 vector1, Vector2Int64 vector2)
    {
        return new Vector2Int64(vector1.x - vector2.x, vector1.y - vector2.y);
    }

    /// <summary>
    /// Computes the unary minus.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 operator -(Vector2Int64 vector)
    {
        return new Vector2Int64(-vector.x, -vector.y);
    }

    /// <summary>
    /// Computes the absolute value.
    /// </summary>
    /// <param name="vec">The source value.</param>
    /// <returns>A new value that contains the absolute values of each field of <paramref name="vec"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Abs(Vector2Int64 vec)
    {
        return new Vector2Int64(long.Abs(vec.x), long.Abs(vec.y));
    }

    /// <summary>
    /// Computes the unary minus.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int64 Negate(Vector2Int64 vec)
    {
        return -vec;
    }

    /// <summary>
    /// Gets or sets the value of the first element.
    /// </summary>
    public long X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    /// <summary>
    /// Gets or sets the value of the second element.
    /// </summary>
    public long Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    /// <summary>
    /// Accesses a component by its index.
    /// </summary>
    /// <param name="index">The index of the component to retrieve.</param>
    /// <returns>The component a given index.</returns>
    public long this[int index]
    {
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Vector2Int64, long>()[index];
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Vector2Int64, long>()[index] = value;
    }

    /// <summary>
    /// Determines whether this vector is the zero vector.
    /// </summary>
    public readonly bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == 0 && y == 0;
    }

    /// <summary>
    /// Gets the square of the length of the vector.
    /// </summary>
    public readonly Int128 LengthSquared
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Int64Util.BigMul(x, x) + Int64Util.BigMul(y, y);
    }

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    /// <param name="x">The value for <see cref="X"/>.</param>
    /// <param name="y">The value for <see cref="Y"/>.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Int64(long x, long y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    /// <param name="xy">All values will be initialized to this value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Int64(long xy)
        : this(xy, xy)
    {
    }

    static Vector2Int64 IVector2<Vector2Int64, long>.Create(long x, long y)
    {
        return new Vector2Int64(x, y);
    }

    /// <summary>
    /// Determines if this instance is equal to another instance.
    /// </summary>
    /// <param name="other">The instance to be compared to.</param>
    /// <returns>True if and only if the two instances are equal.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Vector2Int64 other)
    {
        return this == other;
    }

    /// <inheritdoc cref="IEquatable{Vector2Int64}.Equals(Vector2Int64)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines if two <see cref="Vector2Int64"/> values are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector2Int64 lhs, Vector2Int64 rhs)
    {
        return lhs.x == rhs.x && lhs.y == rhs.y;
    }

    /// <summary>
    /// Determines if two <see cref="Vector2Int64"/> values are inequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector2Int64 lhs, Vector2Int64 rhs)
    {
        return !(lhs == rhs);
    }

    /// <inheritdoc cref="object.GetHashCode()"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            x.GetHashCode(),
            y.GetHashCode());
    }

    /// <inheritdoc cref="int.Parse(string)"/>
    public static Vector2Int64 Parse(string source) => Vector2Impl<Vector2Int64, long>.Parse(source);

    /// <inheritdoc cref="int.Parse(string, IFormatProvider?)"/>
    public static Vector2Int64 Parse(string source, IFormatProvider? provider) => Vector2Impl<Vector2Int64, long>.Parse(source, provider);

    /// <inheritdoc cref="int.TryParse(string, out int)"/>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector2Int64 result) => Vector2Impl<Vector2Int64, long>.TryParse(s, out result);

    /// <inheritdoc cref="int.TryParse(string, IFormatProvider?, out int)"/>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector2Int64 result) => Vector2Impl<Vector2Int64, long>.TryParse(s, provider, out result);

    /// <inheritdoc cref="object.ToString()"/>
    public override readonly string ToString() => Vector2Impl<Vector2Int64, long>.ToString(in this);

    /// <inheritdoc cref="IFormattable.ToString(string?, IFormatProvider?)"/>
    public readonly string ToString(IFormatProvider? provider) => Vector2Impl<Vector2Int64, long>.ToString(in this, provider);

    /// <inheritdoc cref="IFormattable.ToString(string?, IFormatProvider?)"/>
    public readonly string ToString(string? format, IFormatProvider? provider) => Vector2Impl<Vector2Int64, long>.ToString(in this, format, provider);
}
