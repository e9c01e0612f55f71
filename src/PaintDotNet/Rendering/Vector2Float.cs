/*
 * Stores two float components in a mutable value type with the same arithmetic as Vector2Double,
 * computed in single precision. Conversions from Vector2Double, Point2Double and integer vectors
 * narrow and are explicit. Conversions to and from System.Numerics.Vector2, which also holds
 * floats, are implicit. Parsing and formatting go through TokenizerHelper, and the converter and
 * serializer attributes expose that text form to designers and XAML.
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
/// A two-component vector of float values: a displacement, a direction or a scale, as opposed to
/// <see cref="Point2Float"/>, which is a position.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Vector2Float>))]
[ValueSerializer(typeof(ParsableValueSerializer<Vector2Float>))]
[DebuggerDisplay("{x}, {y}")]
public struct Vector2Float
    : IEquatable<Vector2Float>,
      IFormattable,
      IParsable<Vector2Float>,
      IVector2<Vector2Float, float>
{
    /// <summary>
    /// Internal so that Vector2Double's widening conversion and other sibling types read the
    /// components directly.
    /// </summary>
    internal float x;
    internal float y;

    /// <summary>
    /// Returns one shared boxed zero, so boxing a zero never allocates after type initialization.
    /// </summary>
    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// default is already (0, 0).
    /// </summary>
    public static Vector2Float Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    public static Vector2Float One
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector2Float(1, 1);
    }

    public static Vector2Float UnitX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector2Float(1, 0);
    }

    public static Vector2Float UnitY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Vector2Float(0, 1);
    }

    /// <summary>Narrows each component to float.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Float(Vector2Double vec) => new Vector2Float((float)vec.x, (float)vec.y);

    /// <summary>
    /// System.Numerics.Vector2 also holds two floats, so both directions copy exactly and are
    /// implicit.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Vector2Float(System.Numerics.Vector2 vec) => new Vector2Float(vec.X, vec.Y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator System.Numerics.Vector2(Vector2Float vec) => new System.Numerics.Vector2(vec.x, vec.y);


    /// <summary>
    /// Explicit because float keeps only 24 significant bits: an int component of 16777217 becomes
    /// 16777216.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Float(Vector2Int32 vec) => new Vector2Float(vec.x, vec.y);

    /// <summary>
    /// Treats the position as a displacement from the origin, component for component.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Float(Point2Float pt) => new Vector2Float(pt.x, pt.y);

    /// <summary>
    /// Reads through X and Y and narrows each to float, so 0.1 becomes the nearest float and values
    /// beyond float's range become infinity.
    /// </summary>
    public static explicit operator Vector2Float(Point2Double pt) => new Vector2Float((float)pt.X, (float)pt.Y);

    /// <summary>
    /// Width becomes x and height becomes y.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2Float(SizeFloat size) => new Vector2Float(size.width, size.height);

    /// <summary>
    /// Moving a point by a vector gives a point; only the order with the vector on the left is
    /// defined here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point2Float operator +(Vector2Float vector, Point2Float point) => new Point2Float(point.x + vector.x, point.y + vector.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator +(Vector2Float vector1, Vector2Float vector2) => new Vector2Float(vector1.x + vector2.x, vector1.y + vector2.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator -(Vector2Float vector1, Vector2Float vector2) => new Vector2Float(vector1.x - vector2.x, vector1.y - vector2.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator -(Vector2Float vector) => new Vector2Float(-vector.x, -vector.y);

    /// <summary>Component-wise product.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator *(Vector2Float vector1, Vector2Float vector2) => new Vector2Float(vector1.x * vector2.x, vector1.y * vector2.y);

    /// <summary>
    /// Scales both components; the reversed operand order below gives the same result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator *(Vector2Float vector, float scalar) => new Vector2Float(vector.x * scalar, vector.y * scalar);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator *(float scalar, Vector2Float vector) => new Vector2Float(vector.x * scalar, vector.y * scalar);

    /// <summary>Component-wise quotient.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator /(Vector2Float vector1, Vector2Float vector2) => new Vector2Float(vector1.x / vector2.x, vector1.y / vector2.y);

    /// <summary>
    /// A zero divisor gives infinities or, for zero components, NaN under IEEE rules.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float operator /(Vector2Float vector, float scalar) => new Vector2Float(vector.x / scalar, vector.y / scalar);

    /// <summary>
    /// Applies float.Abs to each component: (-3, 2) becomes (3, 2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float Abs(Vector2Float vec) => new Vector2Float(float.Abs(vec.x), float.Abs(vec.y));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float Negate(Vector2Float vec) => -vec;

    /// <summary>
    /// Computed in float: (2, 3) and (4, -1) give 8 - 3 = 5; zero means perpendicular.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Dot(Vector2Float vector1, Vector2Float vector2) => (vector1.x * vector2.x) + (vector1.y * vector2.y);

    /// <summary>
    /// The z component of the three-dimensional cross product: positive when
    /// <paramref name="vector2"/> lies clockwise of <paramref name="vector1"/> in a y-down space.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Cross(Vector2Float vector1, Vector2Float vector2) => (vector1.x * vector2.y) - (vector1.y * vector2.x);

    /// <summary>
    /// The vector scaled to a length of 1. The zero vector has no direction and gives NaN
    /// components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float Normalize(Vector2Float vec) => vec / vec.Length;

    /// <summary>Linear interpolation: <paramref name="amount"/> 0 gives a, 1 gives b.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float Lerp(Vector2Float a, Vector2Float b, float amount) => new Vector2Float(a.x + ((b.x - a.x) * amount), a.y + ((b.y - a.y) * amount));

    /// <summary>
    /// float.Min and float.Max propagate NaN per component, as the double versions do.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float Min(Vector2Float a, Vector2Float b) => new Vector2Float(float.Min(a.x, b.x), float.Min(a.y, b.y));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2Float Max(Vector2Float a, Vector2Float b) => new Vector2Float(float.Max(a.x, b.x), float.Max(a.y, b.y));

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

    /// <summary>Component 0 is X and 1 is Y; any other index throws.</summary>
    public float this[int index]
    {
        // Lets code address components by position; out-of-range indexes throw in both the getter
        // and the setter.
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
    /// False as soon as either component is NaN or infinite.
    /// </summary>
    public readonly bool IsFinite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => float.IsFinite(x) && float.IsFinite(y);
    }

    /// <summary>
    /// Uses ==, so -0.0 counts as zero and NaN never does.
    /// </summary>
    public readonly bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => x == 0 && y == 0;
    }

    /// <summary>
    /// (3, 4) gives 5; because squares are taken in float, components above roughly 1.8e19 overflow
    /// LengthSquared to infinity even when the true length would fit.
    /// </summary>
    public readonly float Length
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => float.Sqrt(LengthSquared);
    }

    /// <summary>
    /// Cheaper than Length for comparisons, since no square root is taken.
    /// </summary>
    public readonly float LengthSquared
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (x * x) + (y * y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Float(float X, float Y)
    {
        this.x = X;
        this.y = Y;
    }

    /// <summary>
    /// Repeats one value in both components, e.g. (0.5) gives (0.5, 0.5).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector2Float(float xy)
        : this(xy, xy)
    {
    }

    /// <summary>
    /// Lets generic IVector2 code build this type without a public Create on the struct.
    /// </summary>
    static Vector2Float IVector2<Vector2Float, float>.Create(float x, float y) => new Vector2Float(x, y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Vector2Float other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Exact float comparison: -0.0 equals 0.0, and a NaN component makes a vector unequal to
    /// itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Vector2Float lhs, Vector2Float rhs) => lhs.x == rhs.x && lhs.y == rhs.y;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Vector2Float lhs, Vector2Float rhs) => !(lhs == rhs);

    /// <summary>
    /// Combines both component hashes through HashCodeUtil.
    /// </summary>
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode());

    /// <summary>
    /// Uses TypeConverterHelper.InvariantEnglishUS as the provider, while the two-argument TryParse
    /// passes null instead.
    /// </summary>
    public static Vector2Float Parse(string source) => Parse(source, TypeConverterHelper.InvariantEnglishUS);

    /// <summary>
    /// Throws FormatException whenever TryParse fails, including on a null source.
    /// </summary>
    public static Vector2Float Parse(string source, IFormatProvider? provider) =>
        TryParse(source, provider, out Vector2Float result) ? result : throw new FormatException();

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector2Float result) =>
        TryParse(s, null, out result);

    /// <summary>Reads the "x,y" list that ToString writes.</summary>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector2Float result)
    {
        // Requires a non-null string, two float tokens and a successful final token call, checked
        // in that order and stopping at the first failure.
        TokenizerHelper th = new(s, provider);
        if (s is not null
            && th.TryParseNextToken(provider, out float x)
            && th.TryParseNextToken(provider, out float y)
            && th.TryLastTokenRequired())
        {
            result = new Vector2Float(x, y);
            return true;
        }

        // On failure the result is always (0, 0).
        result = default;
        return false;
    }

    public override readonly string ToString() => ToString(null, null);

    public readonly string ToString(IFormatProvider? provider) => ToString(null, provider);

    /// <summary>
    /// Formats each component with the given format and provider, and TokenizerHelper joins them.
    /// </summary>
    public readonly string ToString(string? format, IFormatProvider? provider) =>
        TokenizerHelper.ConvertToString(format, provider, x, y);

    /// <summary>
    /// Created once at type initialization and returned by BoxedZero.
    /// </summary>
    private static readonly object boxedZero = default(Vector2Float);
}
