using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using CommunityToolkit.HighPerformance;

namespace PaintDotNet.Rendering;

/// <summary>
/// Represents a vector with four 32-bit integer elements.
/// </summary>
[Serializable]
[System.ComponentModel.TypeConverter(typeof(Markup.ParsableTypeConverter<Vector4Int32>))]
[System.Windows.Markup.ValueSerializer(typeof(Markup.ParsableValueSerializer<Vector4Int32>))]
[System.Diagnostics.DebuggerDisplay("x={x}, y={y}, z={z}, w={w}")]
public struct Vector4Int32
    : IEquatable<Vector4Int32>,
      IFormattable,
      IParsable<Vector4Int32>,
      IVector4<Vector4Int32, int>
{
    /// <summary>
    /// The four fields must stay exactly these four ints in this order, with no others. The
    /// register conversions reinterpret the struct as a 16-byte, four-lane vector, and the indexer
    /// maps index 0 through 3 to x, y, z and w.
    /// </summary>
    internal int x;
    internal int y;
    internal int z;
    internal int w;

    /// <summary>
    /// Boxed once, so BoxedZero hands out the same object every time instead of allocating a new
    /// box on each read.
    /// </summary>
    private static readonly object boxedZero = default(Vector4Int32);

    /// <inheritdoc cref="Vector2Float.BoxedZero" />
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// Gets a vector whose 4 elements are equal to zero.
    /// </summary>
    public static Vector4Int32 Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// Gets a vector whose 4 elements are equal to one.
    /// </summary>
    public static Vector4Int32 One
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(1, 1, 1, 1);
    }

    /// <summary>
    /// Reinterprets a <see cref="Vector128{Int32}"/> as a new <see cref="Vector4Int32"/>.
    /// </summary>
    /// <returns>
    /// <paramref name="value"/> reinterpreted as a new <see cref="Vector4Int32"/>.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Int32(Vector128<int> value)
    {
        // BitCast copies bits without converting, so lane 0 becomes x and lane 3 becomes w. It
        // requires both types to be the same size, so adding a field would make this conversion
        // fail.
        return Unsafe.BitCast<Vector128<int>, Vector4Int32>(value);
    }

    /// <summary>
    /// Reinterprets a <see cref="Vector4Int32"/> as a new <see cref="Vector128{Int32}"/>.
    /// </summary>
    /// <returns>
    /// <paramref name="value"/> reinterpreted as a new <see cref="Vector128{Int32}"/>.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector128<int>(Vector4Int32 value)
    {
        // This is the reverse bit copy: x lands in lane 0 and w in lane 3, and no values are
        // converted.
        return Unsafe.BitCast<Vector4Int32, Vector128<int>>(value);
    }

    /// <summary>
    /// Rounds each element of a <see cref="Vector4Double"/> up to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Ceiling(in Vector4Double vec)
    {
        // The double overloads take the vector by in because it is twice the size of the float
        // vector. On current .NET, a value outside the int range saturates to int.MinValue or
        // int.MaxValue when cast, and NaN becomes 0.
        return new Vector4Int32(
            (int)Math.Ceiling(vec.x),
            (int)Math.Ceiling(vec.y),
            (int)Math.Ceiling(vec.z),
            (int)Math.Ceiling(vec.w));
    }

    /// <summary>
    /// Rounds each element of a <see cref="Vector4Double"/> down to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Floor(in Vector4Double vec)
    {
        return new Vector4Int32(
            (int)Math.Floor(vec.x),
            (int)Math.Floor(vec.y),
            (int)Math.Floor(vec.z),
            (int)Math.Floor(vec.w));
    }

    /// <summary>
    /// Rounds each element of a <see cref="Vector4Double"/> to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Round(in Vector4Double vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // The default mode is AwayFromZero, not Math.Round's ToEven. So 2.5 becomes 3 and -2.5
        // becomes -3, where ToEven would give 2 and -2.
        return new Vector4Int32(
            (int)Math.Round(vec.x, mode),
            (int)Math.Round(vec.y, mode),
            (int)Math.Round(vec.z, mode),
            (int)Math.Round(vec.w, mode));
    }

    /// <summary>
    /// Removes the fractional part of each element of a <see cref="Vector4Double"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Truncate(in Vector4Double vec)
    {
        // Truncate moves toward zero while Floor moves down, so the two differ only for negative
        // fractions: -1.5 truncates to -1 but floors to -2.
        return new Vector4Int32(
            (int)Math.Truncate(vec.x),
            (int)Math.Truncate(vec.y),
            (int)Math.Truncate(vec.z),
            (int)Math.Truncate(vec.w));
    }

    /// <summary>
    /// Rounds each element of a <see cref="Vector4Float"/> up to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Ceiling(Vector4Float vec)
    {
        return new Vector4Int32(
            (int)MathF.Ceiling(vec.x),
            (int)MathF.Ceiling(vec.y),
            (int)MathF.Ceiling(vec.z),
            (int)MathF.Ceiling(vec.w));
    }

    /// <summary>
    /// Rounds each element of a <see cref="Vector4Float"/> down to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Floor(Vector4Float vec)
    {
        return new Vector4Int32(
            (int)MathF.Floor(vec.x),
            (int)MathF.Floor(vec.y),
            (int)MathF.Floor(vec.z),
            (int)MathF.Floor(vec.w));
    }

    /// <summary>
    /// Rounds each element of a <see cref="Vector4Float"/> to the nearest integer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Round(Vector4Float vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // Uses the same AwayFromZero default as the double overload, so both overloads round
        // midpoints the same way: 0.5f becomes 1 and -0.5f becomes -1.
        return new Vector4Int32(
            (int)MathF.Round(vec.x, mode),
            (int)MathF.Round(vec.y, mode),
            (int)MathF.Round(vec.z, mode),
            (int)MathF.Round(vec.w, mode));
    }

    /// <summary>
    /// Removes the fractional part of each element of a <see cref="Vector4Float"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Truncate(Vector4Float vec)
    {
        return new Vector4Int32(
            (int)MathF.Truncate(vec.x),
            (int)MathF.Truncate(vec.y),
            (int)MathF.Truncate(vec.z),
            (int)MathF.Truncate(vec.w));
    }

    /// <inheritdoc cref="Vector2Float.op_Addition" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator +(Vector4Int32 vector1, Vector4Int32 vector2)
    {
        // In an unchecked context, sums that leave the int range wrap around, so int.MaxValue + 1
        // gives int.MinValue in that lane.
        return new(
            vector1.x + vector2.x,
            vector1.y + vector2.y,
            vector1.z + vector2.z,
            vector1.w + vector2.w);
    }

    /// <inheritdoc cref="Vector2Float.op_Division" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator /(Vector4Int32 vector1, Vector4Int32 vector2)
    {
        // Integer division truncates toward zero, so 7 / 2 is 3 and -7 / 2 is -3. A zero in any
        // divisor lane throws DivideByZeroException, and int.MinValue / -1 throws
        // OverflowException.
        return new(
            vector1.x / vector2.x,
            vector1.y / vector2.y,
            vector1.z / vector2.z,
            vector1.w / vector2.w);
    }

    /// <inheritdoc cref="Vector2Float.op_Division" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator /(Vector4Int32 vector1, int scalar)
    {
        // A zero scalar throws DivideByZeroException for the whole vector, and a scalar of -1
        // throws OverflowException when any lane is int.MinValue.
        return new(
            vector1.x / scalar,
            vector1.y / scalar,
            vector1.z / scalar,
            vector1.w / scalar);
    }

    /// <inheritdoc cref="Vector2Float.op_Multiply" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator *(Vector4Int32 vector1, Vector4Int32 vector2)
    {
        // Multiplies lane by lane, not as a dot product. Overflowing products wrap in an unchecked
        // context.
        return new(
            vector1.x * vector2.x,
            vector1.y * vector2.y,
            vector1.z * vector2.z,
            vector1.w * vector2.w);
    }

    /// <inheritdoc cref="Vector2Float.op_Multiply" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator *(int scalar, Vector4Int32 vector)
    {
        // Has the same result as the vector-first overload, so a scalar can be written on either
        // side.
        return new(
            vector.x * scalar,
            vector.y * scalar,
            vector.z * scalar,
            vector.w * scalar);
    }

    /// <inheritdoc cref="Vector2Float.op_Multiply" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator *(Vector4Int32 vector, int scalar)
    {
        return new(
            vector.x * scalar,
            vector.y * scalar,
            vector.z * scalar,
            vector.w * scalar);
    }

    /// <inheritdoc cref="Vector2Float.op_Subtraction" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator -(Vector4Int32 vector1, Vector4Int32 vector2)
    {
        return new(
            vector1.x - vector2.x,
            vector1.y - vector2.y,
            vector1.z - vector2.z,
            vector1.w - vector2.w);
    }

    /// <inheritdoc cref="Vector2Float.op_UnaryNegation" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 operator -(Vector4Int32 vector)
    {
        // In an unchecked context, negating int.MinValue wraps back to int.MinValue.
        return new(
            -vector.x,
            -vector.y,
            -vector.z,
            -vector.w);
    }

    /// <summary>
    /// Returns a vector whose elements are the absolute values of each of the specified vector's elements.
    /// </summary>
    /// <param name="vec">A vector.</param>
    /// <returns>The absolute value vector.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Abs(Vector4Int32 vec)
    {
        // Math.Abs throws OverflowException for an int.MinValue lane, unlike negation, which
        // wraps.
        return new Vector4Int32(
            Math.Abs(vec.x),
            Math.Abs(vec.y),
            Math.Abs(vec.z),
            Math.Abs(vec.w));
    }

    /// <summary>
    /// Returns a vector that contains the negation of the values of the specified vector.
    /// </summary>
    /// <param name="vec">The vector to negate.</param>
    /// <returns>A vector whose elements are the negation of the corresponding elements in <paramref name="vec" />.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Int32 Negate(Vector4Int32 vec)
    {
        // Shares the unary minus operator, so both spellings give the same result, including for
        // int.MinValue lanes.
        return -vec;
    }

    /// <summary>
    /// Gets or sets the X component of the vector.
    /// </summary>
    public int X
    {
        // The getters are readonly so they can be read through in parameters and readonly fields
        // without the compiler making a defensive copy.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    /// <summary>
    /// Gets or sets the Y component of the vector.
    /// </summary>
    public int Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    /// <summary>
    /// Gets or sets the Z component of the vector.
    /// </summary>
    public int Z
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => z;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => z = value;
    }

    /// <summary>
    /// Gets or sets the W component of the vector.
    /// </summary>
    public int W
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => w;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => w = value;
    }

    /// <inheritdoc cref="Vector2Float.XY" />
    public Vector2Int32 XY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            x = value.x;
            y = value.y;
        }
    }

    /// <inheritdoc cref="Vector2Float.XY" />
    public Vector2Int32 XZ
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The setter takes the value's x and y into x and z, so an XZ read followed by an XZ
            // write leaves y and w untouched.
            x = value.x;
            z = value.y;
        }
    }

    /// <inheritdoc cref="Vector2Float.XY" />
    public Vector2Int32 XW
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, w);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // Here the value's y goes to w, not to y.
            x = value.x;
            w = value.y;
        }
    }

    /// <inheritdoc cref="Vector2Float.XY" />
    public Vector2Int32 YZ
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(y, z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The value's x goes to y, and its y goes to z.
            y = value.x;
            z = value.y;
        }
    }

    /// <inheritdoc cref="Vector2Float.XY" />
    public Vector2Int32 YW
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(y, w);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The value's x goes to y, and its y goes to w. Only those two fields change.
            y = value.x;
            w = value.y;
        }
    }

    /// <inheritdoc cref="Vector2Float.XY" />
    public Vector2Int32 ZW
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(z, w);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            z = value.x;
            w = value.y;
        }
    }

    /// <inheritdoc cref="Vector3Double.XYZ" />
    public Vector3Int32 XYZ
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, y, z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }

    /// <inheritdoc cref="Vector3Double.XYZ" />
    public Vector3Int32 XYW
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, y, w);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The value's z goes to w. The field z of this vector is left as it was.
            x = value.x;
            y = value.y;
            w = value.z;
        }
    }

    /// <inheritdoc cref="Vector3Double.XYZ" />
    public Vector3Int32 XZW
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(x, z, w);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The value's y goes to z, and its z goes to w, matching the order of the XZW getter.
            x = value.x;
            z = value.y;
            w = value.z;
        }
    }

    /// <inheritdoc cref="Vector3Double.XYZ" />
    public Vector3Int32 YZW
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new(y, z, w);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The value's three components shift into y, z and w. The field x is left unchanged.
            y = value.x;
            z = value.y;
            w = value.z;
        }
    }

    /// <inheritdoc cref="Vector2Float.this[int]" />
    public int this[int index]
    {
        // Views this struct as a span of four ints, so index 0 reads x and index 3 reads w. An
        // index outside 0 to 3 throws IndexOutOfRangeException instead of reading neighbouring
        // memory.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Vector4Int32, int>()[index];

        // Writes through a reference to this instance, so the change lands in the variable itself.
        // On a copy, such as a value returned from a property, the write is lost.
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Vector4Int32, int>()[index] = value;
    }

    /// <inheritdoc cref="Vector2Float.IsZero" />
    public readonly bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == 0 && y == 0 && z == 0 && w == 0;
    }

    /// <inheritdoc cref="Vector2Float.LengthSquared" />
    public readonly long LengthSquared
    {
        // Each component is widened to long before squaring, because one int square can exceed the
        // int range: 46341 * 46341 = 2147488281.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x * (long)x + y * (long)y + z * (long)z + w * (long)w;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector4Int32"/> structure.
    /// </summary>
    /// <param name="x">The X component.</param>
    /// <param name="y">The Y component.</param>
    /// <param name="z">The Z component.</param>
    /// <param name="w">The W component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Int32(int x, int y, int z, int w)
    {
        // This is the only constructor that assigns the fields. Every other constructor chains
        // here, so any change to how fields are assigned needs to happen in one place.
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector4Int32"/> structure
    /// with the same X, Y, Z, and W components.
    /// </summary>
    /// <param name="xyzw">The X, Y, Z, and W components.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Int32(int xyzw)
        : this(
            xyzw,
            xyzw,
            xyzw,
            xyzw)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector4Int32"/> structure
    /// with the specified X and Y <see cref="int"/> components and the
    /// Z and W components of the specified <see cref="Vector2Int32"/>.
    /// </summary>
    /// <param name="x">The X component.</param>
    /// <param name="y">The Y component.</param>
    /// <param name="zw">The Z and W components.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Int32(int x, int y, Vector2Int32 zw)
        : this(
            x,
            y,
            zw.x,
            zw.y)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector4Int32"/> structure
    /// with the specified X <see cref="int"/> component and the Y, Z, and W
    /// components of the specified <see cref="Vector3Int32"/>
    /// </summary>
    /// <param name="x">The X component.</param>
    /// <param name="yzw">The Y, Z, and W components.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Int32(int x, Vector3Int32 yzw)
        : this(
            x,
            yzw.x,
            yzw.y,
            yzw.z)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector4Int32"/> structure
    /// with the X and Y components of the specified <see cref="Vector2Int32"/>
    /// and the specified Z and W.
    /// <see cref="int"/> components.
    /// </summary>
    /// <param name="xy">The X and Y components.</param>
    /// <param name="z">The Z component.</param>
    /// <param name="w">The W component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Int32(Vector2Int32 xy, int z, int w)
        : this(
              xy.x,
              xy.y,
              z,
              w)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector4Int32"/> structure
    /// with the X, Y, and Z components of the specified <see cref="Vector3Int32"/>
    /// and the specified W <see cref="int"/> component.
    /// </summary>
    /// <param name="xyz">The X, Y, and Z components.</param>
    /// <param name="w">The W component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Int32(Vector3Int32 xyz, int w)
        : this(
            xyz.x,
            xyz.y,
            xyz.z,
            w)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector4Int32"/> structure
    /// with the X and Y components of the specified <see cref="Vector2Int32"/> and the
    /// Z and W components of the specified <see cref="Vector2Int32"/>.
    /// </summary>
    /// <param name="xy">The X and Y components.</param>
    /// <param name="zw">The Z and W components.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Int32(Vector2Int32 xy, Vector2Int32 zw)
        : this(
              xy.x,
              xy.y,
              zw.x,
              zw.y)
    {
    }

    /// <summary>
    /// Implemented explicitly so that generic vector code can construct this type through the
    /// interface without adding a public static method.
    /// </summary>
    static Vector4Int32 IVector4<Vector4Int32, int>.Create(int x, int y, int z, int w)
    {
        return new(x, y, z, w);
    }

    /// <inheritdoc cref="Vector2Float.Equals(Vector2Float)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Vector4Int32 other)
    {
        // Routed through the == operator so that both equality paths compare the same four fields.
        return this == other;
    }

    /// <inheritdoc cref="Vector2Float.Equals(object?)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        // For an argument of any other type, or null, this returns false, as the NotNullWhen(true)
        // annotation promises.
        return EquatableUtil.Equals<Vector4Int32, object?>(this, obj);
    }

    /// <inheritdoc cref="Vector2Float.Equals(Vector2Float)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector4Int32 lhs, Vector4Int32 rhs)
    {
        // Equal only when all four components match. There is no tolerance, because the components
        // are integers.
        return
            lhs.x == rhs.x
            && lhs.y == rhs.y
            && lhs.z == rhs.z
            && lhs.w == rhs.w;
    }

    /// <inheritdoc cref="Vector2Float.op_Inequality" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector4Int32 lhs, Vector4Int32 rhs)
    {
        return !(lhs == rhs);
    }

    /// <inheritdoc cref="Vector2Float.GetHashCode" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        // Hashes all four components, so vectors that compare equal always produce equal hash
        // codes.
        return HashCodeUtil.CombineHashCodes(
            x.GetHashCode(),
            y.GetHashCode(),
            z.GetHashCode(),
            w.GetHashCode());
    }

    /// <inheritdoc cref="IVector4{TSelf, TValue}.Parse(String)" />
    public static Vector4Int32 Parse(string source) => Vector4Impl<Vector4Int32, int>.Parse(source);

    /// <inheritdoc cref="IVector4{TSelf, TValue}.Parse(String, IFormatProvider)" />
    public static Vector4Int32 Parse(string source, IFormatProvider provider) => Vector4Impl<Vector4Int32, int>.Parse(source, provider);

    /// <inheritdoc cref="IVector4{TSelf, TValue}.TryParse(String, out TSelf)" />
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector4Int32 result) => Vector4Impl<Vector4Int32, int>.TryParse(s, out result);

    /// <inheritdoc cref="IVector4{TSelf, TValue}.TryParse(String, IFormatProvider, out TSelf)" />
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector4Int32 result) => Vector4Impl<Vector4Int32, int>.TryParse(s, provider, out result);

    /// <inheritdoc cref="Vector2Float.ToString()" />
    public override readonly string ToString() => Vector4Impl<Vector4Int32, int>.ToString(in this);

    /// <inheritdoc cref="IVector4{TSelf, TValue}.ToString(IFormatProvider)" />
    public readonly string ToString(IFormatProvider provider) => Vector4Impl<Vector4Int32, int>.ToString(in this, provider);

    /// <inheritdoc cref="IVector4{TSelf, TValue}.ToString(String, IFormatProvider)" />
    public readonly string ToString(string format, IFormatProvider provider) => Vector4Impl<Vector4Int32, int>.ToString(in this, format, provider);
}
