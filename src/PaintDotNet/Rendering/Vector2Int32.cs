using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// A 2D vector with components of type <see cref="System.Int32" />.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Vector2Int32>))]
[ValueSerializer(typeof(ParsableValueSerializer<Vector2Int32>))]
[DebuggerDisplay("x={x}, y={y}")]
public struct Vector2Int32
    : IEquatable<Vector2Int32>,
      IFormattable,
      IParsable<Vector2Int32>,
      IVector2<Vector2Int32, int>
{
    /// <summary>
    /// The indexer relies on x being stored before y. Reordering or adding fields changes which
    /// component each index reaches.
    /// </summary>
    internal int x;
    internal int y;

    /// <summary>
    /// Gets a reference-type instance representing the value <c>(0, 0)</c>.
    /// </summary>
    /// <remarks>
    /// This instance is cached; repeatedly accessing this property will return the same object, so it is suggested that you cache it
    /// as it will avoid additional heap allocations.
    /// </remarks>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// Gets a <see cref="Vector2Int32"/> representing the value <c>(0, 0)</c>.
    /// </summary>
    public static Vector2Int32 Zero
    {
        // The default struct value has both components equal to zero, so no stored instance is
        // needed.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// Gets a <see cref="Vector2Int32"/> representing the value <c>(1, 1)</c>.
    /// </summary>
    public static Vector2Int32 One
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(1, 1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(Vector2Int64 vec)
    {
        // Narrowing from Int64 in the default unchecked context keeps only the low 32 bits. For
        // example, 4294967297 becomes 1.
        return new Vector2Int32((int)vec.x, (int)vec.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(Point2Int64 pt)
    {
        return new Vector2Int32((int)pt.x, (int)pt.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(Point2Int32 pt)
    {
        return new Vector2Int32(pt.x, pt.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(System.Drawing.Point pt)
    {
        return new Vector2Int32(pt.X, pt.Y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator System.Drawing.Point(Vector2Int32 vec)
    {
        return new System.Drawing.Point(vec.x, vec.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(SizeInt64 size)
    {
        // Width and height are narrowed from Int64 the same way, keeping only the low 32 bits.
        return new Vector2Int32((int)size.width, (int)size.height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(SizeInt32 size)
    {
        return new Vector2Int32(size.width, size.height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(System.Drawing.Size size)
    {
        return new Vector2Int32(size.Width, size.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator System.Drawing.Size(Vector2Int32 vec)
    {
        return new System.Drawing.Size(vec.X, vec.Y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(Vector2Double vec)
    {
        // The cast truncates toward zero, so (-1.7, 2.9) becomes (-1, 2). Use Floor, Ceiling or
        // Round for other rounding.
        return new Vector2Int32((int)vec.x, (int)vec.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Ceiling(Vector2Double vec)
    {
        // Rounds toward positive infinity before casting, so 1.2 becomes 2 and -1.2 becomes -1.
        return new Vector2Int32((int)Math.Ceiling(vec.x), (int)Math.Ceiling(vec.y));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Floor(Vector2Double vec)
    {
        // Rounds toward negative infinity, so -1.2 becomes -2, whereas a plain cast would give -1.
        return new Vector2Int32((int)Math.Floor(vec.x), (int)Math.Floor(vec.y));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Round(Vector2Double vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // The default AwayFromZero maps 2.5 to 3 and -2.5 to -3. Math.Round without a mode would
        // round to even, giving 2 and -2.
        return new Vector2Int32((int)Math.Round(vec.x, mode), (int)Math.Round(vec.y, mode));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Truncate(Vector2Double vec)
    {
        // Matches the plain explicit cast: -1.7 becomes -1.
        return new Vector2Int32((int)Math.Truncate(vec.x), (int)Math.Truncate(vec.y));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(Vector2Float vec)
    {
        return new Vector2Int32((int)vec.x, (int)vec.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Ceiling(Vector2Float vec)
    {
        return new Vector2Int32((int)MathF.Ceiling(vec.x), (int)MathF.Ceiling(vec.y));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Floor(Vector2Float vec)
    {
        return new Vector2Int32((int)MathF.Floor(vec.x), (int)MathF.Floor(vec.y));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Round(Vector2Float vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // Same midpoint rule as the double overload: 2.5f becomes 3 unless another mode is passed.
        return new Vector2Int32((int)MathF.Round(vec.x, mode), (int)MathF.Round(vec.y, mode));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Truncate(Vector2Float vec)
    {
        return new Vector2Int32((int)MathF.Truncate(vec.x), (int)MathF.Truncate(vec.y));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit
    operator Vector2Int32(System.Numerics.Vector2 vec)
    {
        return new Vector2Int32((int)vec.X, (int)vec.Y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit
    operator System.Numerics.Vector2(Vector2Int32 vec)
    {
        // This conversion is implicit even though float holds only 24 significant bits. Components
        // above 16777216 in magnitude can change; for example, 16777217 becomes 16777216.
        return new System.Numerics.Vector2(vec.x, vec.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Int32 operator +(Vector2Int32 vector, Point2Int32 point)
    {
        // Adding a vector to a point translates the point, so the result is a point rather than a
        // vector.
        return new Point2Int32(point.x + vector.x, point.y + vector.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator +(Vector2Int32 vector1, Vector2Int32 vector2)
    {
        return new Vector2Int32(vector1.x + vector2.x, vector1.y + vector2.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator /(Vector2Int32 vector1, Vector2Int32 vector2)
    {
        // Component-wise integer division truncates toward zero, so -7 / 2 is -3. A zero component
        // in vector2 throws DivideByZeroException.
        return new Vector2Int32(vector1.x / vector2.x, vector1.y / vector2.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator /(Vector2Int32 vector1, int scalar)
    {
        // A zero scalar throws DivideByZeroException. Results truncate toward zero, as with the
        // vector overload.
        return new Vector2Int32(vector1.x / scalar, vector1.y / scalar);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator *(Vector2Int32 vector1, Vector2Int32 vector2)
    {
        // This is a component-wise product, not a dot product: (2, 3) * (4, 5) is (8, 15).
        return new Vector2Int32(vector1.x * vector2.x, vector1.y * vector2.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator *(int scalar, Vector2Int32  vector)
    {
        return new Vector2Int32(vector.x * scalar, vector.y * scalar);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator *(Vector2Int32  vector, int scalar)
    {
        return new Vector2Int32(vector.x * scalar, vector.y * scalar);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator -(Vector2Int32  vector1, Vector2Int32 vector2)
    {
        return new Vector2Int32(vector1.x - vector2.x, vector1.y - vector2.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 operator -(Vector2Int32 vector)
    {
        // In the default unchecked context, negating Int32.MinValue wraps back to Int32.MinValue.
        return new Vector2Int32(-vector.x, -vector.y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Abs(Vector2Int32 vec)
    {
        // Math.Abs throws OverflowException for Int32.MinValue, because its positive value does
        // not fit in Int32.
        return new Vector2Int32(Math.Abs(vec.x), Math.Abs(vec.y));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Int32 Negate(Vector2Int32 vec)
    {
        return -vec;
    }

    /// <summary>
    /// Gets or sets the X component of this vector.
    /// </summary>
    public int X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    /// <summary>
    /// Gets or sets the Y component of this vector.
    /// </summary>
    public int Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    /// <summary>
    /// Gets or sets the component at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the component.</param>
    public int this[int index]
    {
        // Reinterprets this struct as a span of two ints, so index 0 is x and index 1 is y because
        // of the field order. Any other index throws IndexOutOfRangeException from the span
        // indexer.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Vector2Int32, int>()[index];
        // Writes through a span over this instance, so the assignment changes this value in place,
        // with the same index mapping as the getter.
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Vector2Int32, int>()[index] = value;
    }

    /// <summary>
    /// Gets a value that indicates whether this instance is equal to the zero vector.
    /// </summary>
    public readonly bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == 0 && y == 0;
    }

    /// <summary>
    /// Gets the squared length of this vector.
    /// </summary>
    public readonly Int64 LengthSquared
    {
        // Each component is widened to Int64 before multiplying so a single square does not wrap.
        // For example, x = 50000 squares to 2,500,000,000, which exceeds Int32.MaxValue but fits
        // in Int64.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x * (Int64)x + y * (Int64)y;
    }

    /// <summary>
    /// Constructs an instance with the specified x and y values.
    /// </summary>
    /// <param name="x">The X component.</param>
    /// <param name="y">The Y component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Int32(Int32 x, Int32 y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Constructs an instance with both X and Y equal to the specified value.
    /// </summary>
    /// <param name="xy">The X and Y values.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Int32(Int32 xy)
        : this(xy, xy)
    {
    }

    /// <summary>
    /// Explicit interface implementation, so generic code constrained to IVector2 can create
    /// instances without a public Create member on this type.
    /// </summary>
    static Vector2Int32 IVector2<Vector2Int32, Int32>.Create(Int32 x, Int32 y) => new(x, y);

    /// <summary>
    /// Tests whether the specified object is equal to this instance.
    /// </summary>
    /// <param name="other">The object to test.</param>
    /// <returns><see langword="true"/> if the object has the same value as this instance; otherwise, <see langword="false"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Vector2Int32 other) => this == other;

    /// <inheritdoc cref="Equals(Vector2Int32)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<Vector2Int32, object>(this, obj);

    /// <summary>
    /// Compares two instances for equality.
    /// </summary>
    /// <param name="lhs">The instance to the left of the operator.</param>
    /// <param name="rhs">The instance to the right of the operator.</param>
    /// <returns><see langword="true" /> if the instances are equal; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector2Int32 lhs, Vector2Int32 rhs) => lhs.x == rhs.x && lhs.y == rhs.y;

    /// <summary>
    /// Compares two instances for inequality.
    /// </summary>
    /// <param name="lhs">The instance to the left of the operator.</param>
    /// <param name="rhs">The instance to the right of the operator.</param>
    /// <returns><see langword="true" /> if the instances are not equal; otherwise, <see langword="false" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector2Int32 lhs, Vector2Int32 rhs) => !(lhs == rhs);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly Int32 GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode());

    /// <summary>
    /// Converts the string representation of a <see cref="Vector2Int32"/> instance.
    /// </summary>
    /// <param name="source">The string to convert.</param>
    /// <returns>The converted value.</returns>
    public static Vector2Int32 Parse(string source) => Vector2Impl<Vector2Int32, Int32>.Parse(source);

    /// <summary>
    /// Converts the string representation of a <see cref="Vector2Int32"/> instance.
    /// </summary>
    /// <param name="source">The string to convert.</param>
    /// <param name="provider">An object that provides culture-specific formatting information.</param>
    /// <returns>The converted value.</returns>
    public static Vector2Int32 Parse(string source, System.IFormatProvider provider) => Vector2Impl<Vector2Int32, Int32>.Parse(source, provider);

    /// <summary>
    /// Converts the string representation of a <see cref="Vector2Int32"/> instance.
    /// </summary>
    /// <param name="s">The string to convert.</param>
    /// <param name="result">The converted value.</param>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector2Int32 result) => Vector2Impl<Vector2Int32, Int32>.TryParse(s, out result);

    /// <summary>
    /// Converts the string representation of a <see cref="Vector2Int32"/> instance.
    /// </summary>
    /// <param name="s">The string to convert.</param>
    /// <param name="provider">An object that provides culture-specific formatting information.</param>
    /// <param name="result">The converted value.</param>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector2Int32 result) => Vector2Impl<Vector2Int32, Int32>.TryParse(s, provider, out result);

    /// <inheritdoc/>
    public override readonly string ToString() => Vector2Impl<Vector2Int32, Int32>.ToString(in this);

    /// <summary>
    /// Converts this instance to its equivalent string representation using the specified culture-specific format information.
    /// </summary>
    /// <param name="provider">An object that provides culture-specific formatting information.</param>
    /// <returns>The string representation of this instance.</returns>
    public readonly string ToString(IFormatProvider? provider) => Vector2Impl<Vector2Int32, Int32>.ToString(in this, provider);

    /// <summary>
    /// Converts this instance to its equivalent string representation using the specified format and culture-specific format information.
    /// </summary>
    /// <param name="format">The format to use.</param>
    /// <param name="provider">An object that provides culture-specific formatting information.</param>
    /// <returns>The string representation of this instance.</returns>
    public readonly string ToString(string? format, IFormatProvider? provider) => Vector2Impl<Vector2Int32, Int32>.ToString(in this, format, provider);

    /// <summary>
    /// Boxed once when the type is initialized, so every read of BoxedZero returns this same object
    /// and allocates nothing.
    /// </summary>
    private static readonly object boxedZero = default(Vector2Int32);
}
