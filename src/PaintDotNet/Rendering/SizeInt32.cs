using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Windows.Markup;
using PaintDotNet.Diagnostics;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// A rectangular size without ambiguous units.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<SizeInt32>))]
[ValueSerializer(typeof(ParsableValueSerializer<SizeInt32>))]
[DebuggerDisplay("{width},{height}")]
public partial struct SizeInt32
    : IEquatable<SizeInt32>,
      IFormattable,
      IParsable<SizeInt32>,
      ISize<SizeInt32, int>
{
    internal int width;
    internal int height;

    //
    // Predefined static
    //

    public static object BoxedZero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedZero;
    }

    /// <summary>
    /// A special value which represents an "empty" size. It has a negative width and height.
    /// </summary>
    public static SizeInt32 Empty
    {
        // int.MinValue on both sides makes IsEmpty true and Area 0.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(width: int.MinValue, height: int.MinValue);
    }

    /// <summary>
    /// The maximum value a size can have.
    /// </summary>
    public static SizeInt32 Max
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(int.MaxValue, int.MaxValue);
    }

    /// <summary>
    /// The value 0, 0.
    /// </summary>
    public static SizeInt32 Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    //
    // Casting operators
    //

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(SizeInt64 size)
    {
        // Empty maps to Empty. Otherwise each long is cast to int, which keeps only the low 32
        // bits unless checked arithmetic is on, so a width of 4294967297 becomes 1.
        return !size.IsEmpty
            ? new((int)size.width, (int)size.height)
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator SizeInt32(Size size)
    {
        // No empty mapping: a Size with a negative side arrives as-is and reads as empty here.
        return new(size.Width, size.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Size(SizeInt32 size)
    {
        // Empty is not mapped either; it becomes a Size of int.MinValue by int.MinValue.
        return new(size.Width, size.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator SizeF(SizeInt32 size)
    {
        // Sides above 16777216 may lose precision as float, for example 16777217 becomes 16777216.
        // Empty is not mapped.
        return new(size.width, size.height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(SizeF size)
    {
        // Truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0. Unlike the SizeFloat cast,
        // there is no Empty check.
        return new((int)size.Width, (int)size.Height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(SizeDouble size)
    {
        // Empty is checked first so it maps to Empty rather than going through the cast. Other
        // values truncate toward zero, so 2.9 becomes 2.
        return !size.IsEmpty
            ? new((int)size.width, (int)size.height)
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Ceiling(SizeDouble size)
    {
        // Rounds each side up: 2.1 becomes 3.
        return !size.IsEmpty
            ? new((int)Math.Ceiling(size.width), (int)Math.Ceiling(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Floor(SizeDouble size)
    {
        // Rounds each side down: 2.9 becomes 2.
        return !size.IsEmpty
            ? new((int)Math.Floor(size.width), (int)Math.Floor(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Round(SizeDouble size, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // Midpoints go away from zero by default: 2.5 becomes 3, where ToEven would give 2.
        return !size.IsEmpty
            ? new((int)Math.Round(size.width, mode), (int)Math.Round(size.height, mode))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Truncate(SizeDouble size)
    {
        return !size.IsEmpty
            ? new((int)Math.Truncate(size.width), (int)Math.Truncate(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(SizeFloat size)
    {
        // Same rule as the SizeDouble cast: Empty stays Empty and other values truncate toward
        // zero.
        return !size.IsEmpty
            ? new((int)size.width, (int)size.height)
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Ceiling(SizeFloat size)
    {
        return !size.IsEmpty
            ? new((int)MathF.Ceiling(size.width), (int)MathF.Ceiling(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Floor(SizeFloat size)
    {
        return !size.IsEmpty
            ? new((int)MathF.Floor(size.width), (int)MathF.Floor(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Round(SizeFloat size, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // Same default midpoint rule as the SizeDouble overload: 2.5 becomes 3.
        return !size.IsEmpty
            ? new((int)MathF.Round(size.width, mode), (int)MathF.Round(size.height, mode))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Truncate(SizeFloat size)
    {
        return !size.IsEmpty
            ? new((int)MathF.Truncate(size.width), (int)MathF.Truncate(size.height))
            : Empty;
    }

    //
    // Conversion operators
    // From convertible rendering surface position structures
    //
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(Point2Int32 pt) => new(pt.x, pt.y);

    /// <summary>
    /// Each long is narrowed to int without a range check, and no empty mapping applies.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(Point2Int64 pt) => new((int)pt.x, (int)pt.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(Vector2Int32 vec) => new(vec.x, vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(Vector2Int64 vec) => new((int)vec.x, (int)vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2(SizeInt32 size)
    {
        return new(size.width, size.height);
    }

    /// <summary>
    /// Truncates toward zero with no Empty check, as the SizeF cast does.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt32(Vector2 vec) => new((int)vec.X, (int)vec.Y);

    //
    // Arithmetic operator overloads
    //

    public static SizeInt32 operator +(SizeInt32 size, SizeInt32 delta) =>
        new(size.Width + delta.Width, size.Height + delta.Height);

    /// <summary>
    /// The constructor does not validate, so a difference can go negative: (3, 3) minus (5, 1)
    /// gives (-2, 2), which reads as empty.
    /// </summary>
    public static SizeInt32 operator -(SizeInt32 size, SizeInt32 delta) =>
        new(size.Width - delta.Width, size.Height - delta.Height);

    /// <summary>
    /// A negative scale yields an empty result. Products beyond int range wrap unless checked
    /// arithmetic is on: 65536 times 65536 gives 0.
    /// </summary>
    public static SizeInt32 operator *(SizeInt32 size, int scale) =>
        new(size.Width * scale, size.Height * scale);

    public static SizeInt32 operator *(SizeInt32 size, Vector2Int32 scale) =>
        new(size.Width * scale.X, size.Height * scale.Y);

    //
    // Properties
    //

    public int Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => width;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // Only the setters reject negatives; the constructor, Empty and the operators still
            // store negative values.
            Validate.IsNotNegative(value);
            width = value;
        }
    }

    public int Height
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => height;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            Validate.IsNotNegative(value);
            height = value;
        }
    }

    /// <summary>
    /// Gets the area of this size.
    /// If <see cref="IsEmpty"/> then <c>0</c> is returned.
    /// </summary>
    public readonly long Area
    {
        // Both factors are widened to long before multiplying, so int.MaxValue by int.MaxValue
        // gives about 4.6e18 instead of overflowing int. A zero or negative side gives 0.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => HasArea ? width * (long)height : 0;
    }

    public readonly bool HasArea
    {
        // Both sides must be strictly positive, so (0, 5) has no area.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width > 0 && height > 0;
    }

    public readonly bool IsEmpty
    {
        // Any negative side counts as empty, not only the Empty value, so (-1, 5) is empty too.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width < 0 || height < 0;
    }

    public readonly bool IsZero
    {
        // True only for exactly (0, 0). (0, 5) is neither zero nor empty, yet it has no area.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width == 0 && height == 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt32 Min(SizeInt32 size1, SizeInt32 size2)
    {
        // Taken per side; because int.MinValue is the smallest int, Min with Empty always yields
        // Empty.
        return new(Math.Min(size1.width, size2.width), Math.Min(size1.height, size2.height));
    }

    //
    // Constructors
    //

    /// <summary>
    /// Initializes a new instance of the <see cref="SizeInt32"/> structure and sets its width and height to
    /// the specified values.
    /// </summary>
    /// <param name="width">The width of this instance.</param>
    /// <param name="height">The height of this instance.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public SizeInt32(int width, int height)
    {
        // No validation here, which is how Empty and other negative sizes are built.
        this.width = width;
        this.height = height;
    }

    static SizeInt32 ISize<SizeInt32, int>.Create(int width, int height) => new(width, height);

    //
    // Equals
    //

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(SizeInt32 other) => this == other;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Compares raw fields, so two different empty sizes such as (-1, 0) and Empty are unequal even
    /// though both report IsEmpty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(SizeInt32 lhs, SizeInt32 rhs) => lhs.width == rhs.width && lhs.height == rhs.height;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(SizeInt32 lhs, SizeInt32 rhs) => !(lhs == rhs);

    /// <summary>
    /// The Size is converted field by field first, so equality follows the SizeInt32 == rule.
    /// </summary>
    public static bool operator ==(SizeInt32 a, Size b) => a == (SizeInt32)b;
    public static bool operator !=(SizeInt32 a, Size b) => !(a == b);

    public static bool operator ==(Size a, SizeInt32 b) => (SizeInt32)a == b;
    public static bool operator !=(Size a, SizeInt32 b) => !(a == b);

    /// <summary>
    /// Hashes both fields, matching the field-wise equality of ==.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(width, height);

    //
    // Parse
    //

    /// <summary>
    /// Parses a given string, converting it into the equivalent <see cref="SizeInt32"/>.
    /// </summary>
    /// <param name="source">A string describing a <see cref="SizeInt32"/> instance.</param>
    /// <returns>The equivalent of the string, represented as a <see cref="SizeInt32"/> instance.</returns>
    public static SizeInt32 Parse(string source) => SizeImpl<SizeInt32, int>.Parse(source);

    /// <summary>
    /// Parses a given string using the given provider,
    /// converting it into the equivalent <see cref="SizeInt32"/>.
    /// </summary>
    /// <param name="source">A string describing a <see cref="SizeInt32"/> instance.</param>
    /// <param name="provider">The format provider to use when parsing.</param>
    /// <returns>The equivalent of the string, represented as a <see cref="SizeInt32"/> instance.</returns>
    public static SizeInt32 Parse(string source, IFormatProvider? provider) =>
        SizeImpl<SizeInt32, int>.Parse(source, provider);

    //
    // TryParse
    //

    /// <summary>
    /// Attempts to parse a given string, converting it into the equivalent <see cref="SizeInt32"/>.
    /// </summary>
    /// <param name="s">A string describing a <see cref="SizeInt32"/> instance.</param>
    /// <param name="result">Receives the result of the parse, if successful.</param>
    /// <returns>
    /// <see langword="true"/> if the string was successfully parsed.
    /// Otherwise, <see langword="false"/> is returned.
    /// </returns>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out SizeInt32 result) =>
        SizeImpl<SizeInt32, int>.TryParse(s, out result);

    /// <summary>
    /// Attempts to parse a given string using the given format provider,
    /// converting it into the equivalent <see cref="SizeInt32"/>.
    /// </summary>
    /// <param name="s">A string describing a <see cref="SizeInt32"/> instance.</param>
    /// <param name="provider">The format provider to use when parsing.</param>
    /// <param name="result">Receives the result of the parse, if successful.</param>
    /// <returns>
    /// <see langword="true"/> if the string was successfully parsed.
    /// Otherwise, <see langword="false"/> is returned.
    /// </returns>
    public static bool TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out SizeInt32 result) =>
        SizeImpl<SizeInt32, int>.TryParse(s, provider, out result);

    //
    // ToString
    //

    public override readonly string ToString() => SizeImpl<SizeInt32, int>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) =>
        SizeImpl<SizeInt32, int>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) =>
        SizeImpl<SizeInt32, int>.ToString(in this, format, provider);

    /// <summary>
    /// One boxed zero is created per type, and BoxedZero hands back that same object on every call.
    /// </summary>
    private static readonly object boxedZero = default(SizeInt32);
}
