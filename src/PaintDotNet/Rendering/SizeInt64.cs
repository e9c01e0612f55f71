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
[TypeConverter(typeof(ParsableTypeConverter<SizeInt64>))]
[ValueSerializer(typeof(ParsableValueSerializer<SizeInt64>))]
[DebuggerDisplay("{width},{height}")]
public struct SizeInt64
    : IEquatable<SizeInt64>,
      IFormattable,
      IParsable<SizeInt64>,
      ISize<SizeInt64, long>
{
    internal long width;
    internal long height;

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
    public static SizeInt64 Empty
    {
        // long.MinValue on both sides makes IsEmpty true and Area 0.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(width: long.MinValue, height: long.MinValue);
    }

    /// <summary>
    /// The maximum value a size can have.
    /// </summary>
    public static SizeInt64 Max
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(long.MaxValue, long.MaxValue);
    }

    /// <summary>
    /// The value 0, 0.
    /// </summary>
    public static SizeInt64 Zero
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    //
    // Casting operators
    //

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator SizeInt64(SizeInt32 size)
    {
        // Any negative SizeInt32 maps to Empty, so (-1, 5) loses its height, and SizeInt32.Empty
        // gets long.MinValue sides instead of widened int.MinValue. A cast back through the
        // explicit SizeInt32 conversion then returns SizeInt32.Empty.
        return !size.IsEmpty
            ? new(size.width, size.height)
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator SizeF(SizeInt64 size)
    {
        // Sides above 16777216 may lose precision as float. Empty is not mapped and becomes two
        // large negative floats.
        return new(size.width, size.height);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt64(SizeDouble size)
    {
        // Empty maps to Empty; other values truncate toward zero, so 2.9 becomes 2.
        return !size.IsEmpty
            ? new((long)size.width, (long)size.height)
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Ceiling(SizeDouble size)
    {
        // Rounds each side up: 2.1 becomes 3.
        return !size.IsEmpty
            ? new((long)Math.Ceiling(size.width), (long)Math.Ceiling(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Floor(SizeDouble size)
    {
        // Rounds each side down: 2.9 becomes 2.
        return !size.IsEmpty
            ? new((long)Math.Floor(size.width), (long)Math.Floor(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Round(SizeDouble size, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // Midpoints go away from zero by default: 2.5 becomes 3, where ToEven gives 2.
        return !size.IsEmpty
            ? new((long)Math.Round(size.width, mode), (long)Math.Round(size.height, mode))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Truncate(SizeDouble size)
    {
        return !size.IsEmpty
            ? new((long)Math.Truncate(size.width), (long)Math.Truncate(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt64(SizeFloat size)
    {
        return !size.IsEmpty
            ? new((long)size.width, (long)size.height)
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Ceiling(SizeFloat size)
    {
        return !size.IsEmpty
            ? new((long)MathF.Ceiling(size.width), (long)MathF.Ceiling(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Floor(SizeFloat size)
    {
        return !size.IsEmpty
            ? new((long)MathF.Floor(size.width), (long)MathF.Floor(size.height))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Round(SizeFloat size, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // Same default midpoint rule as the SizeDouble overload: 2.5 becomes 3.
        return !size.IsEmpty
            ? new((long)MathF.Round(size.width, mode), (long)MathF.Round(size.height, mode))
            : Empty;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Truncate(SizeFloat size)
    {
        return !size.IsEmpty
            ? new((long)MathF.Truncate(size.width), (long)MathF.Truncate(size.height))
            : Empty;
    }

    //
    // Conversion operators
    // From convertible rendering surface position structures
    //
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt64(Point2Int64 pt) => new(pt.x, pt.y);

    /// <summary>
    /// int widens to long without loss, and no empty mapping applies to points.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt64(Point2Int32 pt) => new(pt.x, pt.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt64(Vector2Int64 vec) => new(vec.x, vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt64(Vector2Int32 vec) => new(vec.x, vec.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Vector2(SizeInt64 size)
    {
        return new(size.width, size.height);
    }

    /// <summary>
    /// Truncates toward zero with no Empty check, so -0.5 becomes 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator SizeInt64(Vector2 vec) => new((long)vec.X, (long)vec.Y);

    //
    // Arithmetic operator overloads
    //

    public static SizeInt64 operator +(SizeInt64 size, SizeInt64 delta) =>
        new(size.Width + delta.Width, size.Height + delta.Height);

    /// <summary>
    /// Differences can go negative and so read as empty: (3, 3) minus (5, 1) gives (-2, 2).
    /// </summary>
    public static SizeInt64 operator -(SizeInt64 size, SizeInt64 delta) =>
        new(size.Width - delta.Width, size.Height - delta.Height);

    /// <summary>
    /// A negative scale yields an empty result. Products beyond long range wrap unless checked
    /// arithmetic is on.
    /// </summary>
    public static SizeInt64 operator *(SizeInt64 size, long scale) =>
        new(size.Width * scale, size.Height * scale);

    public static SizeInt64 operator *(SizeInt64 size, Vector2Int64 scale) =>
        new(size.Width * scale.X, size.Height * scale.Y);

    //
    // Properties
    //

    public long Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => width;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // Only the setters reject negatives; the constructor, Empty and the operators can
            // still store them.
            Validate.IsNotNegative(value);
            width = value;
        }
    }

    public long Height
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
    public readonly Int128 Area
    {
        // Int128 is needed because long.MaxValue squared is about 8.5e37, which is beyond long but
        // within Int128. A zero or negative side gives 0.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => HasArea ? Int64Util.BigMul(width, height) : 0;
    }

    public readonly bool HasArea
    {
        // Both sides must be strictly positive, so (0, 5) has no area.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width > 0 && height > 0;
    }

    public readonly bool IsEmpty
    {
        // Any negative side counts as empty, not only the Empty value.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width < 0 || height < 0;
    }

    public readonly bool IsZero
    {
        // True only for exactly (0, 0). (0, 5) is not zero, yet it has no area.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => width == 0 && height == 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeInt64 Min(SizeInt64 size1, SizeInt64 size2)
    {
        // Taken per side; Min with Empty yields Empty because long.MinValue is the smallest long.
        return new(Math.Min(size1.width, size2.width), Math.Min(size1.height, size2.height));
    }

    //
    // Constructors
    //

    /// <summary>
    /// Initializes a new instance of the <see cref="SizeInt64"/> structure and sets its width and height to
    /// the specified values.
    /// </summary>
    /// <param name="width">The width of this instance.</param>
    /// <param name="height">The height of this instance.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public SizeInt64(long width, long height)
    {
        // No validation here, so negative sizes and Empty are built through this constructor.
        this.width = width;
        this.height = height;
    }

    static SizeInt64 ISize<SizeInt64, long>.Create(long width, long height) => new(width, height);

    //
    // Equals
    //

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(SizeInt64 other) => this == other;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Raw field comparison: (-1, 0) and Empty are unequal though both are empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(SizeInt64 lhs, SizeInt64 rhs) => lhs.width == rhs.width && lhs.height == rhs.height;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(SizeInt64 lhs, SizeInt64 rhs) => !(lhs == rhs);

    /// <summary>
    /// long.GetHashCode folds each 64-bit value to an int before the two are combined. The hash
    /// covers the same fields as ==.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(width.GetHashCode(), height.GetHashCode());

    //
    // Parse
    //

    /// <summary>
    /// Parses a given string, converting it into the equivalent <see cref="SizeInt64"/>.
    /// </summary>
    /// <param name="source">A string describing a <see cref="SizeInt64"/> instance.</param>
    /// <returns>The equivalent of the string, represented as a <see cref="SizeInt64"/> instance.</returns>
    public static SizeInt64 Parse(string source) => SizeImpl<SizeInt64, long>.Parse(source);

    /// <summary>
    /// Parses a given string using the given provider,
    /// converting it into the equivalent <see cref="SizeInt64"/>.
    /// </summary>
    /// <param name="source">A string describing a <see cref="SizeInt64"/> instance.</param>
    /// <param name="provider">The format provider to use when parsing.</param>
    /// <returns>The equivalent of the string, represented as a <see cref="SizeInt64"/> instance.</returns>
    public static SizeInt64 Parse(string source, IFormatProvider? provider) =>
        SizeImpl<SizeInt64, long>.Parse(source, provider);

    //
    // TryParse
    //

    /// <summary>
    /// Attempts to parse a given string, converting it into the equivalent <see cref="SizeInt64"/>.
    /// </summary>
    /// <param name="s">A string describing a <see cref="SizeInt64"/> instance.</param>
    /// <param name="result">Receives the result of the parse, if successful.</param>
    /// <returns>
    /// <see langword="true"/> if the string was successfully parsed.
    /// Otherwise, <see langword="false"/> is returned.
    /// </returns>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out SizeInt64 result) =>
        SizeImpl<SizeInt64, long>.TryParse(s, out result);

    /// <summary>
    /// Attempts to parse a given string using the given format provider,
    /// converting it into the equivalent <see cref="SizeInt64"/>.
    /// </summary>
    /// <param name="s">A string describing a <see cref="SizeInt64"/> instance.</param>
    /// <param name="provider">The format provider to use when parsing.</param>
    /// <param name="result">Receives the result of the parse, if successful.</param>
    /// <returns>
    /// <see langword="true"/> if the string was successfully parsed.
    /// Otherwise, <see langword="false"/> is returned.
    /// </returns>
    public static bool TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out SizeInt64 result) =>
        SizeImpl<SizeInt64, long>.TryParse(s, provider, out result);

    //
    // ToString
    //

    public override readonly string ToString() => SizeImpl<SizeInt64, long>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) =>
        SizeImpl<SizeInt64, long>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) =>
        SizeImpl<SizeInt64, long>.ToString(in this, format, provider);

    /// <summary>
    /// One boxed zero is created per type, and BoxedZero returns this same object on each call.
    /// </summary>
    private static readonly object boxedZero = default(SizeInt64);
}
