/*
 * Point3Int32 is a mutable integer 3D point. It is built from Point3Double or Point3Float by
 * per-component ceiling, floor, rounding or truncation. It combines with Vector3Int32 by
 * offsetting, and subtracting two points gives a vector between them. It compares and hashes by
 * all three components. It parses from and formats to a three-token string through
 * TokenizerHelper, and the converter and serializer attributes tie that string form into
 * component-model and XAML handling.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Markup;
using System;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// The converter and serializer attributes are parameterized with this type, which implements
/// IParseString&lt;Point3Int32&gt; and IFormattable below; the debugger shows a value such as
/// 4,-2,9.
/// </summary>
[Serializable]
[TypeConverter(typeof(StringBasedTypeConverter<Point3Int32>))]
[ValueSerializer(typeof(StringBasedValueSerializer<Point3Int32>))]
[DebuggerDisplay("{X},{Y},{Z}")]
public struct Point3Int32
    : IEquatable<Point3Int32>,
      IFormattable,
      IParseString<Point3Int32>
{
    /// <summary>
    /// The fields are internal, not private, so other code in the assembly can read and write
    /// components directly, as the Vector3Int32 conversion below does with that type's fields.
    /// </summary>
    internal int x;

    internal int y;

    internal int z;

    /// <summary>
    /// A single boxed default instance is kept so that callers needing zero as an object can share
    /// one box instead of allocating a new one per use.
    /// </summary>
    private static readonly object boxedZero = default(Point3Int32);

    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Boxes a fresh default only when the cached field is null; otherwise the same shared
            // box is returned every time.
            return boxedZero ?? default(Point3Int32);
        }
    }

    /// <summary>
    /// Returns a new value equal to default(Point3Int32), so Zero == default is true.
    /// </summary>
    public static Point3Int32 Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return new Point3Int32(0, 0, 0);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Point3Int32(Vector3Int32 vec)
    {
        return new Point3Int32(vec.x, vec.y, vec.z);
    }

    /// <summary>
    /// Each component is rounded up in double precision and then cast, for example (1.2, -1.2, 3.0)
    /// becomes (2, -1, 3).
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
    /// Rounds toward negative infinity before the cast, so (-1.2, 0.5, 2.0) becomes (-2, 0, 2).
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
    /// The default AwayFromZero mode sends 2.5 to 3 and -2.5 to -3; passing MidpointRounding.ToEven
    /// sends 2.5 to 2 instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Round(Point3Double pt, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        return new Point3Int32(
            (int)Math.Round(pt.x, mode),
            (int)Math.Round(pt.y, mode),
            (int)Math.Round(pt.z, mode));
    }

    /// <summary>
    /// Drops the fraction toward zero, so (-1.7, 1.7, 0.0) becomes (-1, 1, 0), unlike Floor, which
    /// would give -2 for the first component.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Truncate(Point3Double pt)
    {
        return new Point3Int32(
            (int)Math.Truncate(pt.x),
            (int)Math.Truncate(pt.y),
            (int)Math.Truncate(pt.z));
    }

    /// <summary>
    /// The Point3Float overloads use MathF, so rounding is done in single precision before the int
    /// cast.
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
    public static Point3Int32 Round(Point3Float pt, MidpointRounding mode = MidpointRounding.AwayFromZero)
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 operator -(Point3Int32 pt)
    {
        return new Point3Int32(
            -pt.x,
            -pt.y,
            -pt.z);
    }

    /// <summary>
    /// Subtracting two points gives a displacement vector rather than a point, for example (5, 3,
    /// 1) - (2, 3, 4) = (3, 0, -3); adding that vector back to (2, 3, 4) restores (5, 3, 1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3Int32 operator -(Point3Int32 lhs, Point3Int32 rhs)
    {
        return new Vector3Int32(
            lhs.x - rhs.x,
            lhs.y - rhs.y,
            lhs.z - rhs.z);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Point3Int32 Offset(Point3Int32 pt, Vector3Int32 offset)
    {
        // Unpacks the vector and defers to the component overload, so both overloads add exactly
        // the same way.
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

    public int X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return x;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            x = value;
        }
    }

    public int Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return y;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            y = value;
        }
    }

    public int Z
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return z;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            z = value;
        }
    }

    public bool IsZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // True only when all three components are zero, which matches equality with Zero.
            return x == 0 && y == 0 && z == 0;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Point3Int32(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Point3Int32 other)
    {
        return x == other.x && y == other.y && z == other.z;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj)
    {
        // Defers boxed comparison to EquatableUtil.Equals; the typed Equals above is the
        // component-by-component comparison.
        return EquatableUtil.Equals(this, obj);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Point3Int32 lhs, Point3Int32 rhs)
    {
        return lhs.Equals(rhs);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Point3Int32 lhs, Point3Int32 rhs)
    {
        return !(lhs == rhs);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // Combines the same three components that Equals compares, so equal points always produce
        // equal hash codes.
        return HashCodeUtil.CombineHashCodes(x, y, z);
    }

    public static Point3Int32 Parse(string source)
    {
        // Uses the fixed TypeConverterHelper.InvariantEnglishUS provider rather than the current
        // thread culture.
        return Parse(source, TypeConverterHelper.InvariantEnglishUS);
    }

    public static Point3Int32 Parse(string source, IFormatProvider formatProvider)
    {
        // Reads three required tokens and then calls LastTokenRequired, so all tokens are taken
        // before any number is converted.
        var th = new TokenizerHelper(source, formatProvider);
        var xs = th.NextTokenRequired();
        var ys = th.NextTokenRequired();
        var zs = th.NextTokenRequired();
        th.LastTokenRequired();

        // Convert.ToInt32 throws FormatException for a token that is not an integer and
        // OverflowException for one outside the Int32 range.
        var x = Convert.ToInt32(xs, formatProvider);
        var y = Convert.ToInt32(ys, formatProvider);
        var z = Convert.ToInt32(zs, formatProvider);
        return new Point3Int32(x, y, z);
    }

    Point3Int32 IParseString<Point3Int32>.Parse(string source, IFormatProvider formatProvider)
    {
        // The explicit interface member forwards to the static Parse, letting generic code that
        // holds an IParseString<Point3Int32> parse without knowing the concrete type.
        return Parse(source, formatProvider);
    }

    public override string ToString()
    {
        // Null format and null provider leave both choices to TokenizerHelper.ConvertToString.
        return ToString(null, null);
    }

    public string ToString(IFormatProvider formatProvider)
    {
        return ToString(null, formatProvider);
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        // Components are passed in x, y, z order, the same order Parse reads tokens back.
        return TokenizerHelper.ConvertToString(format, formatProvider, x, y, z);
    }
}
