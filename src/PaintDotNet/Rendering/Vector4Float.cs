/*
 * Holds four floats and gives them component-wise arithmetic, comparison, swizzles and conversions
 * to and from System.Numerics.Vector4, Int32, Vector4Double and Vector128<float>. Four sequential
 * floats make exactly 16 bytes, which lets the Vector128 conversions be plain bit casts.
 * Conversions that can lose precision are the narrowing one from doubles, which is explicit, and
 * the one from Int32, which is implicit. Parsing and formatting go through Vector4Impl
 * instantiated over this type and float.
 */
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// A four-component vector of float values, laid out X, Y, Z, W like a <see cref="Vector128{T}"/> and System.Numerics.Vector4.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
[TypeConverter(typeof(ParsableTypeConverter<Vector4Float>))]
[ValueSerializer(typeof(ParsableValueSerializer<Vector4Float>))]
[DebuggerDisplay("{x}, {y}, {z}, {w}")]
public struct Vector4Float
    : IEquatable<Vector4Float>,
      IFormattable,
      IParsable<Vector4Float>,
      IVector4<Vector4Float, float>
{
    /// <summary>
    /// The declaration order X, Y, Z, W is the memory order the Vector128 bit casts rely on.
    /// Unsafe.BitCast needs equal sizes, so adding a field would make those casts fail.
    /// </summary>
    internal float x;
    internal float y;
    internal float z;
    internal float w;

    /// <summary>
    /// Returns one boxed zero that is created once, so repeated requests allocate nothing.
    /// </summary>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    public static Vector4Float Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// Uses the single-value constructor, giving (1, 1, 1, 1).
    /// </summary>
    public static Vector4Float One
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector4Float(1);
    }

    /// <summary>
    /// Both directions with System.Numerics.Vector4 copy component by component and lose nothing,
    /// since both hold floats.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Float(System.Numerics.Vector4 v) => new Vector4Float(v.X, v.Y, v.Z, v.W);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator System.Numerics.Vector4(Vector4Float v) => new System.Numerics.Vector4(v.x, v.y, v.z, v.w);

    /// <summary>
    /// Reinterprets the 16 bytes of the SIMD vector: element 0 becomes X through element 3, which
    /// becomes W.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Float(Vector128<float> v) => Unsafe.BitCast<Vector128<float>, Vector4Float>(v);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector128<float>(Vector4Float v) => Unsafe.BitCast<Vector4Float, Vector128<float>>(v);

    /// <summary>Narrows each component to float.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector4Float(Vector4Double v) => new Vector4Float((float)v.x, (float)v.y, (float)v.z, (float)v.w);


    /// <summary>
    /// Implicit even though float has a 24-bit significand: an Int32 of 16777217 arrives as
    /// 16777216.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Float(Vector4Int32 vec) => new Vector4Float(vec.X, vec.Y, vec.Z, vec.W);

    /// <summary>
    /// IEEE single-precision arithmetic with no overflow check: 3e38 + 3e38 gives +∞.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator +(Vector4Float a, Vector4Float b) => new Vector4Float(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator -(Vector4Float a, Vector4Float b) => new Vector4Float(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);

    /// <summary>
    /// Negation flips the sign of zero, giving -0.0, which still compares equal to 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator -(Vector4Float v) => new Vector4Float(-v.x, -v.y, -v.z, -v.w);

    /// <summary>Component-wise product.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator *(Vector4Float a, Vector4Float b) => new Vector4Float(a.x * b.x, a.y * b.y, a.z * b.z, a.w * b.w);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator *(Vector4Float v, float s) => new Vector4Float(v.x * s, v.y * s, v.z * s, v.w * s);

    /// <summary>
    /// Forwards to the vector-first overload, so both operand orders give the same result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator *(float s, Vector4Float v) => v * s;

    /// <summary>Component-wise quotient.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator /(Vector4Float a, Vector4Float b) => new Vector4Float(a.x / b.x, a.y / b.y, a.z / b.z, a.w / b.w);

    /// <summary>
    /// Division by zero throws nothing: (1, -1, 0, 2) / 0 gives (+∞, -∞, NaN, +∞).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float operator /(Vector4Float v, float s) => new Vector4Float(v.x / s, v.y / s, v.z / s, v.w / s);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float Abs(Vector4Float v) => new Vector4Float(float.Abs(v.x), float.Abs(v.y), float.Abs(v.z), float.Abs(v.w));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float Negate(Vector4Float v) => -v;

    /// <summary>
    /// float.Min and float.Max return NaN when either input is NaN, so a NaN component passes
    /// through Min, Max and Clamp.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float Min(Vector4Float a, Vector4Float b) => new Vector4Float(float.Min(a.x, b.x), float.Min(a.y, b.y), float.Min(a.z, b.z), float.Min(a.w, b.w));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float Max(Vector4Float a, Vector4Float b) => new Vector4Float(float.Max(a.x, b.x), float.Max(a.y, b.y), float.Max(a.z, b.z), float.Max(a.w, b.w));

    /// <summary>
    /// Max against min comes first, then Min against max, so where min exceeds max the result is
    /// max: 5 clamped to min 8 and max 3 gives 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float Clamp(Vector4Float v, Vector4Float min, Vector4Float max) => Min(Max(v, min), max);

    /// <summary>
    /// Example: (1, 2, 3, 4) · (2, 2, 2, 2) = 2 + 4 + 6 + 8 = 20.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Dot(Vector4Float a, Vector4Float b) => (a.x * b.x) + (a.y * b.y) + (a.z * b.z) + (a.w * b.w);

    /// <summary>Linear interpolation: <paramref name="amount"/> 0 gives a, 1 gives b.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Float Lerp(Vector4Float a, Vector4Float b, float amount) => a + ((b - a) * amount);

    /// <summary>
    /// The setters change the struct in place, so they affect only a variable, array element or
    /// field, not a copy returned by another property.
    /// </summary>
    public float X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    public float Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    public float Z
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => z;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => z = value;
    }

    public float W
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => w;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => w = value;
    }

    /// <summary>
    /// The setter writes x and y only; z and w keep their values.
    /// </summary>
    public Vector2Float XY
    {
        readonly get => new Vector2Float(x, y);
        set
        {
            x = value.x;
            y = value.y;
        }
    }

    /// <summary>
    /// The pair's x goes to Z and its y to W.
    /// </summary>
    public Vector2Float ZW
    {
        readonly get => new Vector2Float(z, w);
        set
        {
            z = value.x;
            w = value.y;
        }
    }

    /// <summary>
    /// The setter leaves W as it was.
    /// </summary>
    public Vector3Float XYZ
    {
        readonly get => new Vector3Float(x, y, z);
        set
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }

    /// <summary>Component 0 is X, 1 Y, 2 Z and 3 W; any other index throws.</summary>
    public float this[int index]
    {
        // Only indices 0 to 3 are valid; anything else, such as -1 or 4, throws
        // ArgumentOutOfRangeException.
        readonly get => index switch
        {
            0 => x,
            1 => y,
            2 => z,
            3 => w,
            _ => throw new ArgumentOutOfRangeException(nameof(index))
        };

        // Same mapping and range rule as the getter.
        set
        {
            switch (index)
            {
                case 0: x = value; break;
                case 1: y = value; break;
                case 2: z = value; break;
                case 3: w = value; break;
                default: throw new ArgumentOutOfRangeException(nameof(index));
            }
        }
    }

    /// <summary>
    /// False if any component is NaN or ±∞.
    /// </summary>
    public readonly bool IsFinite => float.IsFinite(x) && float.IsFinite(y) && float.IsFinite(z) && float.IsFinite(w);

    /// <summary>
    /// Uses ==, so -0.0 counts as zero and NaN does not.
    /// </summary>
    public readonly bool IsZero => x == 0 && y == 0 && z == 0 && w == 0;

    /// <summary>
    /// Computed in float: (1, 2, 2, 4) gives 25. Components beyond about 1.8e19 square past the
    /// float range and give +∞.
    /// </summary>
    public readonly float LengthSquared => Dot(this, this);

    /// <summary>
    /// √25 = 5 for the example above. An overflowed LengthSquared makes this +∞.
    /// </summary>
    public readonly float Length => float.Sqrt(LengthSquared);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Float(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    /// <summary>
    /// The same value in all four components: new(0.5f) gives (0.5, 0.5, 0.5, 0.5).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Float(float xyzw)
        : this(xyzw, xyzw, xyzw, xyzw)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Float(Vector2Float xy, float z, float w)
        : this(xy.x, xy.y, z, w)
    {
    }

    /// <summary>
    /// zw.x becomes Z and zw.y becomes W.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Float(Vector2Float xy, Vector2Float zw)
        : this(xy.x, xy.y, zw.x, zw.y)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Float(Vector3Float xyz, float w)
        : this(xyz.x, xyz.y, xyz.z, w)
    {
    }

    /// <summary>
    /// Reachable only through IVector4, so generic code constrained to that interface can create
    /// this type.
    /// </summary>
    static Vector4Float IVector4<Vector4Float, float>.Create(float x, float y, float z, float w) => new Vector4Float(x, y, z, w);

    /// <summary>
    /// Delegates to ==, so a vector holding NaN is not equal to itself.
    /// </summary>
    public readonly bool Equals(Vector4Float other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Exact per-component comparison with no tolerance.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector4Float a, Vector4Float b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;

    /// <summary>
    /// The negation of ==, so it is true for a NaN-holding vector compared with itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector4Float a, Vector4Float b) => !(a == b);

    /// <summary>
    /// Combines the four float hashes, so vectors with identical components hash the same.
    /// </summary>
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), z.GetHashCode(), w.GetHashCode());

    /// <summary>
    /// Parsing rules live in Vector4Impl and are shared with the double vector.
    /// </summary>
    public static Vector4Float Parse(string source) => Vector4Impl<Vector4Float, float>.Parse(source);

    public static Vector4Float Parse(string source, IFormatProvider? provider) => Vector4Impl<Vector4Float, float>.Parse(source, provider);

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector4Float result) => Vector4Impl<Vector4Float, float>.TryParse(s, out result);

    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector4Float result) => Vector4Impl<Vector4Float, float>.TryParse(s, provider, out result);

    /// <summary>
    /// Passes this by in reference to the shared formatter, so the struct is read in place.
    /// </summary>
    public override readonly string ToString() => Vector4Impl<Vector4Float, float>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) => Vector4Impl<Vector4Float, float>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) => Vector4Impl<Vector4Float, float>.ToString(in this, format, provider);

    /// <summary>
    /// Created once at type initialization and returned by every BoxedZero call.
    /// </summary>
    private static readonly object boxedZero = default(Vector4Float);
}
