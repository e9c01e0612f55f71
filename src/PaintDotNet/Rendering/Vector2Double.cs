/*
 * Stores two double components in a mutable value type and supplies the arithmetic for
 * displacements: sums and differences, products and quotients (component-wise or by a scalar), dot
 * and cross products, length, normalisation and interpolation. Conversions link it to
 * Vector2Float, System.Numerics.Vector2, System.Windows.Vector, integer vectors, points and sizes.
 * Widening and same-precision conversions are implicit, and reinterpreting or cross-type ones are
 * explicit. Text goes in and out through TokenizerHelper, and the TypeConverter and
 * ValueSerializer attributes route designer and XAML text through the same Parse and ToString
 * methods.
 */
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// A two-component vector of double values: a displacement, a direction or a scale, as opposed to
/// <see cref="Point2Double"/>, which is a position.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Vector2Double>))]
[ValueSerializer(typeof(ParsableValueSerializer<Vector2Double>))]
[DebuggerDisplay("{x}, {y}")]
public struct Vector2Double
    : IEquatable<Vector2Double>,
      IFormattable,
      IParsable<Vector2Double>,
      IVector2<Vector2Double, double>
{
    /// <summary>
    /// Internal rather than private so that sibling types such as Vector2Float read the components
    /// directly in their conversions.
    /// </summary>
    internal double x;
    internal double y;

    /// <summary>
    /// Hands out the one boxed instance created in the static initializer, so code that needs a
    /// zero as an object does not allocate a new box each time.
    /// </summary>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// default already holds (0, 0), so no stored instance is needed.
    /// </summary>
    public static Vector2Double Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    public static Vector2Double One
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector2Double(1, 1);
    }

    public static Vector2Double UnitX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector2Double(1, 0);
    }

    public static Vector2Double UnitY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector2Double(0, 1);
    }

    /// <summary>
    /// Widening: every float has an exact double, so both this conversion and the
    /// System.Numerics.Vector2 one below lose nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector2Double(Vector2Float vec) => new Vector2Double(vec.x, vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector2Double(System.Numerics.Vector2 vec) => new Vector2Double(vec.X, vec.Y);

    /// <summary>Narrows each component to float.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator System.Numerics.Vector2(Vector2Double vec) => new System.Numerics.Vector2((float)vec.x, (float)vec.y);

    /// <summary>
    /// System.Windows.Vector also holds two doubles, so both directions copy the components exactly
    /// and are implicit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector2Double(System.Windows.Vector vec) => new Vector2Double(vec.X, vec.Y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator System.Windows.Vector(Vector2Double vec) => new System.Windows.Vector(vec.x, vec.y);


    /// <summary>
    /// Every int32 fits exactly in a double, so this conversion loses nothing even though it is
    /// explicit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Double(Vector2Int32 vec) => new Vector2Double(vec.x, vec.y);

    /// <summary>
    /// Reinterprets a position as the displacement from the origin to it: point (3, 4) becomes
    /// vector (3, 4).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Double(Point2Double pt) => new Vector2Double(pt.x, pt.y);

    /// <summary>
    /// Width becomes x and height becomes y.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Double(SizeDouble size) => new Vector2Double(size.width, size.height);

    /// <summary>
    /// Moving a point by a vector gives a point; only the order with the vector on the left is
    /// defined here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Double operator +(Vector2Double vector, Point2Double point) => new Point2Double(point.x + vector.x, point.y + vector.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator +(Vector2Double vector1, Vector2Double vector2) => new Vector2Double(vector1.x + vector2.x, vector1.y + vector2.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator -(Vector2Double vector1, Vector2Double vector2) => new Vector2Double(vector1.x - vector2.x, vector1.y - vector2.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator -(Vector2Double vector) => new Vector2Double(-vector.x, -vector.y);

    /// <summary>Component-wise product.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator *(Vector2Double vector1, Vector2Double vector2) => new Vector2Double(vector1.x * vector2.x, vector1.y * vector2.y);

    /// <summary>
    /// The scalar product is defined in both operand orders, so v * 2 and 2 * v both compile and
    /// give the same result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator *(Vector2Double vector, double scalar) => new Vector2Double(vector.x * scalar, vector.y * scalar);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator *(double scalar, Vector2Double vector) => new Vector2Double(vector.x * scalar, vector.y * scalar);

    /// <summary>Component-wise quotient.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator /(Vector2Double vector1, Vector2Double vector2) => new Vector2Double(vector1.x / vector2.x, vector1.y / vector2.y);

    /// <summary>
    /// Division by a zero scalar follows IEEE rules: (1, -1) / 0 gives (+infinity, -infinity), and
    /// (0, 0) / 0 gives NaN components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double operator /(Vector2Double vector, double scalar) => new Vector2Double(vector.x / scalar, vector.y / scalar);

    /// <summary>
    /// Takes the absolute value of each component separately, e.g. (-3, 2) becomes (3, 2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double Abs(Vector2Double vec) => new Vector2Double(double.Abs(vec.x), double.Abs(vec.y));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double Negate(Vector2Double vec) => -vec;

    /// <summary>
    /// Sum of the component products: (1, 2) and (3, 4) give 3 + 8 = 11; a result of 0 means the
    /// vectors are perpendicular.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Dot(Vector2Double vector1, Vector2Double vector2) => (vector1.x * vector2.x) + (vector1.y * vector2.y);

    /// <summary>
    /// The z component of the three-dimensional cross product: positive when
    /// <paramref name="vector2"/> lies clockwise of <paramref name="vector1"/> in a y-down space.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Cross(Vector2Double vector1, Vector2Double vector2) => (vector1.x * vector2.y) - (vector1.y * vector2.x);

    /// <summary>
    /// The vector scaled to a length of 1. The zero vector has no direction and gives NaN
    /// components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double Normalize(Vector2Double vec) => vec / vec.Length;

    /// <summary>Linear interpolation: <paramref name="amount"/> 0 gives a, 1 gives b.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double Lerp(Vector2Double a, Vector2Double b, double amount) => new Vector2Double(a.x + ((b.x - a.x) * amount), a.y + ((b.y - a.y) * amount));

    /// <summary>
    /// double.Min and double.Max propagate NaN, so a NaN in either input makes that component of
    /// the result NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double Min(Vector2Double a, Vector2Double b) => new Vector2Double(double.Min(a.x, b.x), double.Min(a.y, b.y));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Double Max(Vector2Double a, Vector2Double b) => new Vector2Double(double.Max(a.x, b.x), double.Max(a.y, b.y));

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

    /// <summary>Component 0 is X and 1 is Y; any other index throws.</summary>
    public double this[int index]
    {
        // Maps the index to a field so that loops and generic code can reach the components by
        // position; the setter below applies the same range rule.
        readonly get => index switch
        {
            0 => x,
            1 => y,
            _ => throw new ArgumentOutOfRangeException(nameof(index))
        };

        set
        {
            switch (index)
            {
                case 0: x = value; break;
                case 1: y = value; break;
                default: throw new ArgumentOutOfRangeException(nameof(index));
            }
        }
    }

    /// <summary>
    /// False when either component is NaN or infinite, as happens after normalising a zero vector.
    /// </summary>
    public readonly bool IsFinite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.IsFinite(x) && double.IsFinite(y);
    }

    /// <summary>
    /// Uses ==, so -0.0 counts as zero while a NaN component never does.
    /// </summary>
    public readonly bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == 0 && y == 0;
    }

    /// <summary>
    /// (3, 4) gives sqrt(25) = 5; components of about 1e155 or more square past double's range, so
    /// LengthSquared becomes infinity and Length follows even when the true length would fit.
    /// </summary>
    public readonly double Length
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => double.Sqrt(LengthSquared);
    }

    /// <summary>
    /// Skips the square root, which is enough for comparing lengths because squaring keeps the
    /// order of non-negative values.
    /// </summary>
    public readonly double LengthSquared
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (x * x) + (y * y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Double(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Puts one value in both components, e.g. a uniform scale of 2 becomes (2, 2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Double(double xy)
        : this(xy, xy)
    {
    }

    /// <summary>
    /// Explicit interface member, so generic code constrained to IVector2 can construct this type
    /// while Create stays off the struct's public surface.
    /// </summary>
    static Vector2Double IVector2<Vector2Double, double>.Create(double x, double y) => new Vector2Double(x, y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Vector2Double other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Exact comparison with no tolerance; -0.0 equals 0.0, and a vector with a NaN component is
    /// unequal to itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector2Double lhs, Vector2Double rhs) => lhs.x == rhs.x && lhs.y == rhs.y;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector2Double lhs, Vector2Double rhs) => !(lhs == rhs);

    /// <summary>
    /// Combines the hashes of both components through HashCodeUtil.
    /// </summary>
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode());

    /// <summary>
    /// Supplies TypeConverterHelper.InvariantEnglishUS as the provider, whereas the two-argument
    /// TryParse hands null to TokenizerHelper, so the two overloads do not parse under the same
    /// provider.
    /// </summary>
    public static Vector2Double Parse(string source) => Parse(source, TypeConverterHelper.InvariantEnglishUS);

    /// <summary>
    /// Turns a false TryParse result into FormatException, which includes a null source.
    /// </summary>
    public static Vector2Double Parse(string source, IFormatProvider? provider) =>
        TryParse(source, provider, out Vector2Double result) ? result : throw new FormatException();

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector2Double result) =>
        TryParse(s, null, out result);

    /// <summary>Reads the "x,y" list that ToString writes.</summary>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector2Double result)
    {
        // The three token calls run in order and stop at the first that fails; the input is
        // accepted only when all three succeed, and s must be non-null as well.
        TokenizerHelper th = new(s, provider);
        if (s is not null
            && th.TryParseNextToken(provider, out double x)
            && th.TryParseNextToken(provider, out double y)
            && th.TryLastTokenRequired())
        {
            result = new Vector2Double(x, y);
            return true;
        }

        // Any failure leaves (0, 0), never a partly parsed x.
        result = default;
        return false;
    }

    public override readonly string ToString() => ToString(null, null);

    public readonly string ToString(IFormatProvider? provider) => ToString(null, provider);

    /// <summary>
    /// The format string applies to each component, and TokenizerHelper joins the two; the
    /// parameterless ToString passes null for both format and provider.
    /// </summary>
    public readonly string ToString(string? format, IFormatProvider? provider) =>
        TokenizerHelper.ConvertToString(format, provider, x, y);

    /// <summary>
    /// Boxed once when the type initializes and shared through BoxedZero.
    /// </summary>
    private static readonly object boxedZero = default(Vector2Double);
}
