using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using static System.Math;

namespace PaintDotNet.Rendering;

/// <summary>
/// Represents a 3D Vector with 3 <see cref="double"/> components.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Vector3Double>))]
[ValueSerializer(typeof(ParsableValueSerializer<Vector3Double>))]
[DebuggerDisplay("x={x}, y={y}, z={z}")]
public struct Vector3Double
    : IEquatable<Vector3Double>,
      IFormattable,
      IParsable<Vector3Double>,
      IVector3<Vector3Double, double>

{
    /// <summary>
    /// The indexer reinterprets these fields by position, so reordering them or adding a field
    /// ahead of them changes which component an index reaches.
    /// </summary>
    internal double x;
    internal double y;
    internal double z;


    /// <summary>
    /// Gets a boxed <see cref="Zero"/> value.
    /// </summary>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// Gets a <see cref="Vector3Double"/> with each component set to zero.
    /// </summary>
    public static Vector3Double Zero
    {
        // The default struct has every field set to 0.0, which is exactly the zero vector.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// Gets a <see cref="Vector3Double"/> with each component set to one.
    /// </summary>
    public static Vector3Double One
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(1, 1, 1);
    }

    /// <summary>
    /// Boxed once when the type initializes, so every read of BoxedZero returns the same object
    /// instead of allocating a new box.
    /// </summary>
    private static readonly object boxedZero = Zero;

    /// <summary>
    /// Narrows through Vector3Float, so each component is rounded to float precision, and
    /// magnitudes beyond the float range become infinity.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator System.Numerics.Vector3(Vector3Double vec) => (System.Numerics.Vector3)(Vector3Float)vec;

    /// <summary>
    /// Reads the point's coordinates as an offset from the origin.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector3Double(Point3Double pt) => new(pt.x, pt.y, pt.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector3Double(Point3Int32 pt) => new(pt.x, pt.y, pt.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector3Double(Point3Int64 pt) => new(pt.x, pt.y, pt.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector3Double(Point3Float pt) => new(pt.x, pt.y, pt.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector3Double(Vector3Float vec) => new(vec.x, vec.y, vec.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector3Double(Vector3Int32 vec) => new(vec.x, vec.y, vec.z);

    /// <summary>
    /// Longs above 2^53 in magnitude do not all fit in a double, so they round. For example, 2^53 +
    /// 1 becomes 2^53.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector3Double(Vector3Int64 vec) => new(vec.x, vec.y, vec.z);

    /// <summary>
    /// Widens through Vector3Float, and every float converts to double exactly, so no precision is
    /// lost.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector3Double(System.Numerics.Vector3 vec) => (Vector3Float)vec;

    /// <summary>
    /// Adding a displacement to a position yields a position, so the result is a point rather than
    /// a vector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Double operator +(Vector3Double vector, Point3Double point) =>
        new(point.x + vector.x,
            point.y + vector.y,
            point.z + vector.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator +(Vector3Double vector1, Vector3Double vector2) =>
        new(vector1.x + vector2.x,
            vector1.y + vector2.y,
            vector1.z + vector2.z);

    /// <summary>
    /// The integer point widens to double exactly, and the sum is returned as a Point3Double.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Double operator +(Point3Int32 point, Vector3Double vector) =>
        new(point.x + vector.x,
            point.y + vector.y,
            point.z + vector.z);

    /// <summary>
    /// Divides each component by the same scalar. A scalar of 0 gives infinities for nonzero
    /// components and NaN for zero components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator /(Vector3Double vector, double scalar) => vector / new Vector3Double(scalar);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator /(Vector3Double vectorNumerator, Vector3Double vectorDenominator) =>
        new(vectorNumerator.X / vectorDenominator.X,
            vectorNumerator.Y / vectorDenominator.Y,
            vectorNumerator.Z / vectorDenominator.Z);

    /// <summary>
    /// Multiplies component by component, which is not a dot or cross product. For example, (1, 2,
    /// 3) * (4, 5, 6) is (4, 10, 18).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator *(Vector3Double vector1, Vector3Double vector2) =>
        new(vector1.x * vector2.x,
            vector1.y * vector2.y,
            vector1.z * vector2.z);

    /// <summary>
    /// Scalar-first overload so that both 2 * v and v * 2 compile. Each component is scaled by the
    /// same factor.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator *(double scalar, Vector3Double vector) =>
        new(vector.x * scalar,
            vector.y * scalar,
            vector.z * scalar);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator *(Vector3Double vector, double scalar) =>
        new(vector.x * scalar,
            vector.y * scalar,
            vector.z * scalar);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator -(Vector3Double vector1, Vector3Double vector2) =>
        new(vector1.x - vector2.x,
            vector1.y - vector2.y,
            vector1.z - vector2.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double operator -(Vector3Double vector) =>
        new(-vector.x,
            -vector.y,
            -vector.z);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double Abs(Vector3Double vec) => new(double.Abs(vec.x), double.Abs(vec.y), double.Abs(vec.z));

    /// <summary>
    /// For example, (1, 2, 3) · (4, 5, 6) = 4 + 10 + 18 = 32.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Dot(Vector3Double vector1, Vector3Double vector2)
        => vector1.X * vector2.X
         + vector1.Y * vector2.Y
         + vector1.Z * vector2.Z;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double Negate(Vector3Double vec) => -vec;

    /// <summary>
    /// Divides by the length, so (3, 0, 4) with length 5 becomes (0.6, 0, 0.8). A zero vector has
    /// length 0 and comes back as all NaN, so check IsZero first when that can happen.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Double Normalize(Vector3Double vec) => vec / vec.Length;

    /// <summary>
    /// Gets or sets the first component.
    /// </summary>
    public double X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.x = value;
    }

    /// <summary>
    /// Gets or sets the second component.
    /// </summary>
    public double Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.y = value;
    }

    /// <summary>
    /// Gets or sets the third component.
    /// </summary>
    public double Z
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.z;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.z = value;
    }

    /// <summary>
    /// Gets or sets the <see cref="Vector2Double"/> formed from <see cref="X"/> and <see cref="Y"/>.
    /// </summary>
    public Vector2Double XY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            this.x = value.x;
            this.y = value.y;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="Vector2Double"/> formed from <see cref="X"/> and <see cref="Z"/>.
    /// </summary>
    public Vector2Double XZ
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The second component of the argument goes into z.
            this.x = value.x;
            this.z = value.y;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="Vector2Double"/> formed from <see cref="Y"/> and <see cref="Z"/>.
    /// </summary>
    public Vector2Double YZ
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(y, z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The first component of the argument goes into y and the second into z.
            this.y = value.x;
            this.z = value.y;
        }
    }

    /// <summary>
    /// Treats the three fields as a contiguous span of doubles, so index 0, 1 and 2 select x, y and
    /// z. This relies on the fields staying in that declaration order with nothing between them.
    /// Any other index throws from the span indexer rather than reading past the struct.
    /// </summary>
    public double this[int index]
    {
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1)
                        .Cast<Vector3Double, double>()[index];

        // Writes through a span over this instance itself, so the assignment changes the stored
        // component and not a copy.
        set => MemoryMarshal.CreateSpan(ref this, 1)
               .Cast<Vector3Double, double>()[index] = value;
    }

    /// <summary>
    /// Gets whether all components are finite.
    /// A component not being finite typically indicates that the value is a positive or negative infinity.
    /// </summary>
    public readonly bool IsFinite
    {
        // NaN components also make this false, not only infinities.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.IsFinite(x)
            && double.IsFinite(y)
            && double.IsFinite(z);
    }

    /// <summary>
    /// Gets whether each component is an integer.
    /// </summary>
    public readonly bool IsInteger
    {
        // Infinities and NaN are not integers, so any such component makes this false.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.IsInteger(x)
            && double.IsInteger(y)
            && double.IsInteger(z);
    }

    /// <summary>
    /// Returns whether the vector is a zero vector (0, 0, 0).
    /// </summary>
    public readonly bool IsZero
    {
        // -0.0 counts as zero here, and a NaN component makes this false.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == 0
            && y == 0
            && z == 0;
    }

    /// <summary>
    /// Length of the vector.
    /// </summary>
    public readonly double Length
    {
        // Squares without rescaling. A component above about 1.34e154 squares to infinity, which
        // makes the length infinite even though the true length is representable.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Sqrt(x * x + y * y + z * z);
    }


    /// <summary>
    /// Length squared of the vector.
    /// </summary>
    public readonly double LengthSquared
    {
        // Avoids the square root, so it suits comparing lengths, but it overflows at the same
        // sizes as Length.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x * x + y * y + z * z;
    }

    /// <summary>
    /// Constructs a new instance with three given components.
    /// </summary>
    /// <param name="x">The first component.</param>
    /// <param name="y">The second component.</param>
    /// <param name="z">The third component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Double(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Constructs a new instance with each component set to the same value.
    /// </summary>
    /// <param name="xyz">The value to set each component to.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Double(double xyz)
        : this(xyz, xyz, xyz)
    {
    }

    /// <summary>
    /// Constructs a new instance with the given X and YZ components.
    /// </summary>
    /// <param name="x">The X component.</param>
    /// <param name="yz">The YZ component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Double(double x, Vector2Double yz)
        : this(x, yz.x, yz.y)
    {
    }

    /// <summary>
    /// Constructs a new instance with the given XY and Z components.
    /// </summary>
    /// <param name="xy">The XY component.</param>
    /// <param name="z">The Z component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Double(Vector2Double xy, double z)
        : this(xy.x, xy.y, z)
    {
    }

    /// <summary>
    /// Lets generic code written against IVector3 construct this type without knowing the concrete
    /// constructor.
    /// </summary>
    static Vector3Double IVector3<Vector3Double, double>.Create(double x, double y, double z) => new(x, y, z);

    /// <summary>
    /// Determines whether this vector equals another vector.
    /// </summary>
    /// <param name="other">The other vector.</param>
    /// <returns>
    /// True if this vector's components are equal to the other's;
    /// otherwise, false.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Vector3Double other) =>
        x.Equals(other.x) &&
        y.Equals(other.y) &&
        z.Equals(other.z);

    /// <summary>
    /// Equals compares with double.Equals, so two vectors holding NaN in the same component are
    /// equal here even though == reports them unequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Uses double ==, so any NaN component makes this false even against itself, while 0.0 and
    /// -0.0 compare equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector3Double lhs, Vector3Double rhs) =>
        lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector3Double lhs, Vector3Double rhs) =>
        !(lhs == rhs);

    /// <summary>
    /// Built from double.GetHashCode, which agrees with double.Equals, so values that Equals treats
    /// as equal hash alike.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(),
                                                                                y.GetHashCode(),
                                                                                z.GetHashCode());

    /// <summary>
    /// Parses the given string.
    /// </summary>
    /// <param name="source">The string to parse.</param>
    /// <returns>The parsed value.</returns>
    public static Vector3Double Parse(string source) => Vector3Impl<Vector3Double, double>.Parse(source);

    /// <summary>
    /// Parses the given string.
    /// </summary>
    /// <param name="source">The string to parse.</param>
    /// <param name="provider">The format provider to apply.</param>
    /// <returns>The parsed value.</returns>
    public static Vector3Double Parse(string source, IFormatProvider? provider) => Vector3Impl<Vector3Double, double>.Parse(source, provider);

    /// <summary>
    /// Tries to parse the given string.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <param name="result">The result of the parse.</param>
    /// <returns>
    /// True if parsing succeeded (and <paramref name="result"/> has the result); otherwise, false and <paramref name="result"/> is default.
    /// </returns>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector3Double result) => Vector3Impl<Vector3Double, double>.TryParse(s, out result);

    /// <summary>
    /// Tries to parse the given string.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <param name="provider">The format provider to apply.</param>
    /// <param name="result">The result of the parse.</param>
    /// <returns>
    /// True if parsing succeeded (and <paramref name="result"/> has the result); otherwise, false and <paramref name="result"/> is default.
    /// </returns>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector3Double result) => Vector3Impl<Vector3Double, double>.TryParse(s, provider, out result);

    public override readonly string ToString() => Vector3Impl<Vector3Double, double>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) => Vector3Impl<Vector3Double, double>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) => Vector3Impl<Vector3Double, double>.ToString(in this, format, provider);
}
