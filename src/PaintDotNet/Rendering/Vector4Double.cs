/*
 * Holds four doubles and gives them component-wise arithmetic, comparison, swizzles and
 * conversions to and from float, Int32 and Vector256<double> forms. The sequential layout of
 * exactly four doubles (32 bytes) is what lets the Vector256 conversions be plain bit casts rather
 * than per-component copies. Parsing and formatting are handed to the generic Vector4Impl helper,
 * which is instantiated over this type and double. The TypeConverter and ValueSerializer
 * attributes rely on the IParsable implementation. Equality compares components exactly, with no
 * tolerance.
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
/// A four-component vector of double values, laid out X, Y, Z, W like a <see cref="Vector256{T}"/> of doubles.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
[TypeConverter(typeof(ParsableTypeConverter<Vector4Double>))]
[ValueSerializer(typeof(ParsableValueSerializer<Vector4Double>))]
[DebuggerDisplay("{x}, {y}, {z}, {w}")]
public struct Vector4Double
    : IEquatable<Vector4Double>,
      IFormattable,
      IParsable<Vector4Double>,
      IVector4<Vector4Double, double>
{
    /// <summary>
    /// The declaration order X, Y, Z, W is the memory order that the Vector256 bit casts depend on.
    /// Unsafe.BitCast requires equal sizes, so adding a field would make those casts fail. The
    /// fields are internal so that sibling types, such as Vector4Float's narrowing conversion, read
    /// them directly.
    /// </summary>
    internal double x;
    internal double y;
    internal double z;
    internal double w;

    /// <summary>
    /// Hands out one boxed zero that is created once in a static field, so repeated requests
    /// allocate nothing.
    /// </summary>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// A default struct has every field zero, so this is (0, 0, 0, 0).
    /// </summary>
    public static Vector4Double Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// Uses the single-value constructor, giving (1, 1, 1, 1).
    /// </summary>
    public static Vector4Double One
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector4Double(1);
    }

    /// <summary>
    /// Widening float to double is exact, which is why this conversion can be implicit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Double(Vector4Float v) => new Vector4Double(v.x, v.y, v.z, v.w);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Double(System.Numerics.Vector4 v) => new Vector4Double(v.X, v.Y, v.Z, v.W);

    /// <summary>
    /// Reinterprets the 32 bytes of the SIMD vector: element 0 becomes X, 1 Y, 2 Z and 3 W.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Double(Vector256<double> v) => Unsafe.BitCast<Vector256<double>, Vector4Double>(v);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector256<double>(Vector4Double v) => Unsafe.BitCast<Vector4Double, Vector256<double>>(v);


    /// <summary>
    /// Every Int32 is exactly representable as a double, so no value is rounded here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector4Double(Vector4Int32 vec) => new Vector4Double(vec.X, vec.Y, vec.Z, vec.W);

    /// <summary>
    /// Plain IEEE arithmetic with no overflow check: adding 1e308 to 1e308 gives +∞ in that
    /// component.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator +(Vector4Double a, Vector4Double b) => new Vector4Double(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator -(Vector4Double a, Vector4Double b) => new Vector4Double(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);

    /// <summary>
    /// Negation flips the sign even of zero, so -Zero has -0.0 components, which still compare
    /// equal to 0 under ==.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator -(Vector4Double v) => new Vector4Double(-v.x, -v.y, -v.z, -v.w);

    /// <summary>Component-wise product.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator *(Vector4Double a, Vector4Double b) => new Vector4Double(a.x * b.x, a.y * b.y, a.z * b.z, a.w * b.w);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator *(Vector4Double v, double s) => new Vector4Double(v.x * s, v.y * s, v.z * s, v.w * s);

    /// <summary>
    /// Forwards to the vector-first overload so both operand orders give identical results.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator *(double s, Vector4Double v) => v * s;

    /// <summary>Component-wise quotient.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator /(Vector4Double a, Vector4Double b) => new Vector4Double(a.x / b.x, a.y / b.y, a.z / b.z, a.w / b.w);

    /// <summary>
    /// Dividing by zero throws nothing: (1, -1, 0, 2) / 0 gives (+∞, -∞, NaN, +∞).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double operator /(Vector4Double v, double s) => new Vector4Double(v.x / s, v.y / s, v.z / s, v.w / s);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double Abs(Vector4Double v) => new Vector4Double(double.Abs(v.x), double.Abs(v.y), double.Abs(v.z), double.Abs(v.w));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double Negate(Vector4Double v) => -v;

    /// <summary>
    /// double.Min and double.Max return NaN when either input is NaN, so a NaN component survives
    /// Min, Max and Clamp.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double Min(Vector4Double a, Vector4Double b) => new Vector4Double(double.Min(a.x, b.x), double.Min(a.y, b.y), double.Min(a.z, b.z), double.Min(a.w, b.w));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double Max(Vector4Double a, Vector4Double b) => new Vector4Double(double.Max(a.x, b.x), double.Max(a.y, b.y), double.Max(a.z, b.z), double.Max(a.w, b.w));

    /// <summary>
    /// Max against min runs first, then Min against max, so max wins where min exceeds it: v 5, min
    /// 8, max 3 gives Max(5, 8) = 8, then Min(8, 3) = 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double Clamp(Vector4Double v, Vector4Double min, Vector4Double max) => Min(Max(v, min), max);

    /// <summary>
    /// Example: (1, 2, 3, 4) · (1, 1, 1, 1) = 1 + 2 + 3 + 4 = 10.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Dot(Vector4Double a, Vector4Double b) => (a.x * b.x) + (a.y * b.y) + (a.z * b.z) + (a.w * b.w);

    /// <summary>Linear interpolation: <paramref name="amount"/> 0 gives a, 1 gives b.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector4Double Lerp(Vector4Double a, Vector4Double b, double amount) => a + ((b - a) * amount);

    /// <summary>
    /// The setters change the struct in place, so they only affect a variable, array element or
    /// field, never a copy that another property returned.
    /// </summary>
    public double X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    public double Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => y;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => y = value;
    }

    public double Z
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => z;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => z = value;
    }

    public double W
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => w;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => w = value;
    }

    /// <summary>
    /// The setter writes only x and y and leaves z and w untouched.
    /// </summary>
    public Vector2Double XY
    {
        readonly get => new Vector2Double(x, y);
        set
        {
            x = value.x;
            y = value.y;
        }
    }

    /// <summary>
    /// The pair's x goes to Z and its y to W.
    /// </summary>
    public Vector2Double ZW
    {
        readonly get => new Vector2Double(z, w);
        set
        {
            z = value.x;
            w = value.y;
        }
    }

    /// <summary>
    /// The setter leaves W untouched.
    /// </summary>
    public Vector3Double XYZ
    {
        readonly get => new Vector3Double(x, y, z);
        set
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }

    /// <summary>Component 0 is X, 1 Y, 2 Z and 3 W; any other index throws.</summary>
    public double this[int index]
    {
        // The index must be 0 to 3; -1 or 4 throws ArgumentOutOfRangeException.
        readonly get => index switch
        {
            0 => x,
            1 => y,
            2 => z,
            3 => w,
            _ => throw new ArgumentOutOfRangeException(nameof(index))
        };

        // Uses the same index mapping and range rule as the getter.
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
    /// False as soon as any one component is NaN or infinite.
    /// </summary>
    public readonly bool IsFinite => double.IsFinite(x) && double.IsFinite(y) && double.IsFinite(z) && double.IsFinite(w);

    /// <summary>
    /// Uses ==, so -0.0 components count as zero and a NaN component does not.
    /// </summary>
    public readonly bool IsZero => x == 0 && y == 0 && z == 0 && w == 0;

    /// <summary>
    /// The dot product with itself: (1, 2, 2, 4) gives 1 + 4 + 4 + 16 = 25.
    /// </summary>
    public readonly double LengthSquared => Dot(this, this);

    /// <summary>
    /// For (1, 2, 2, 4) this is √25 = 5. Components near 1e200 square to +∞, so the result is +∞
    /// even though the true length is finite.
    /// </summary>
    public readonly double Length => double.Sqrt(LengthSquared);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Double(double x, double y, double z, double w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    /// <summary>
    /// Puts the same value in every component: new(2) gives (2, 2, 2, 2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Double(double xyzw)
        : this(xyzw, xyzw, xyzw, xyzw)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Double(Vector2Double xy, double z, double w)
        : this(xy.x, xy.y, z, w)
    {
    }

    /// <summary>
    /// zw.x becomes Z and zw.y becomes W.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Double(Vector2Double xy, Vector2Double zw)
        : this(xy.x, xy.y, zw.x, zw.y)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector4Double(Vector3Double xyz, double w)
        : this(xyz.x, xyz.y, xyz.z, w)
    {
    }

    /// <summary>
    /// Explicit interface implementation, reachable only through IVector4, so generic code
    /// constrained to IVector4 can build this type from four doubles.
    /// </summary>
    static Vector4Double IVector4<Vector4Double, double>.Create(double x, double y, double z, double w) => new Vector4Double(x, y, z, w);

    /// <summary>
    /// Goes through ==, so a vector with a NaN component is not equal to itself.
    /// </summary>
    public readonly bool Equals(Vector4Double other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Exact comparison: (0.1 + 0.2) in X does not equal 0.3 in X.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector4Double a, Vector4Double b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;

    /// <summary>
    /// Because it negates ==, a vector with a NaN component is != itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector4Double a, Vector4Double b) => !(a == b);

    /// <summary>
    /// Hashes each component with double.GetHashCode and combines the four results.
    /// </summary>
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), z.GetHashCode(), w.GetHashCode());

    /// <summary>
    /// The accepted text format is defined in Vector4Impl, which this type shares with its float
    /// counterpart.
    /// </summary>
    public static Vector4Double Parse(string source) => Vector4Impl<Vector4Double, double>.Parse(source);

    public static Vector4Double Parse(string source, IFormatProvider? provider) => Vector4Impl<Vector4Double, double>.Parse(source, provider);

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector4Double result) => Vector4Impl<Vector4Double, double>.TryParse(s, out result);

    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector4Double result) => Vector4Impl<Vector4Double, double>.TryParse(s, provider, out result);

    /// <summary>
    /// Passes this as an in reference, so the 32-byte struct is read in place rather than copied.
    /// </summary>
    public override readonly string ToString() => Vector4Impl<Vector4Double, double>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) => Vector4Impl<Vector4Double, double>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) => Vector4Impl<Vector4Double, double>.ToString(in this, format, provider);

    /// <summary>
    /// Initialized once by the static initializer; BoxedZero always returns this same object.
    /// </summary>
    private static readonly object boxedZero = default(Vector4Double);
}
