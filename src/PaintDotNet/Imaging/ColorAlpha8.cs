using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an 8-bit alpha-only color.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[Serializable]
public struct ColorAlpha8 : INaturalPixelInfo<ColorAlpha8>
{
    /// <summary>
    /// The only field. With Pack = 1 and sequential layout the struct is exactly one byte, which
    /// matches the one byte per pixel reported below. Adding a field would break that match.
    /// </summary>
    internal byte a;

    /// <summary>
    /// Gets a fully opaque ColorAlpha8.
    /// </summary>
    public static ColorAlpha8 Opaque
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(255);
    }

    /// <summary>
    /// Gets a fully transparent ColorAlpha8.
    /// </summary>
    public static ColorAlpha8 Transparent
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => default;
    }

    /// <summary>
    /// Gets or sets the alpha channel value.
    /// </summary>
    public byte A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => a;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => a = value;
    }

    /// <summary>
    /// Creates a new instance from an alpha value.
    /// </summary>
    /// <param name="a">The alpha value of the new instance.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorAlpha8(byte a)
    {
        this.a = a;
    }

    /// <summary>
    /// Creates a new instance using an alpha value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorAlpha8(byte value) => new(value);

    /// <summary>
    /// Extracts an alpha value from a ColorAlpha8.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator byte(ColorAlpha8 color) => color.A;

    /// <summary>
    /// Determines whether the specified value is equal to the current value.
    /// </summary>
    /// <returns>true if they are equal; otherwise, false.</returns>
    /// <param name="other">The value to compare to this value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorAlpha8 other) => this == other;

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <returns>true if they are equal; otherwise, false.</returns>
    /// <param name="obj">The object to compare to this object.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Determines whether the two specified instances are equal.
    /// </summary>
    /// <returns>
    /// true if <paramref name="a" /> and
    /// <paramref name="b" /> are equal; otherwise, false.
    /// </returns>
    /// <param name="a">
    /// The first value to compare.
    /// </param>
    /// <param name="b">
    /// The second value to compare.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorAlpha8 a, ColorAlpha8 b) => a.a == b.a;

    /// <summary>
    /// Determines whether the two specified instances are not equal.
    /// </summary>
    /// <returns>
    /// true if <paramref name="a" /> and
    /// <paramref name="b" /> are not equal; otherwise, false.
    /// </returns>
    /// <param name="a">
    /// The first value to compare.
    /// </param>
    /// <param name="b">
    /// The second value to compare.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorAlpha8 a, ColorAlpha8 b) => !(a == b);

    /// <summary>
    /// Creates a hash code for this instance.
    /// </summary>
    /// <returns>The hash code.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly override int GetHashCode() => a.GetHashCode();

    /// <inheritdoc/>
    public readonly override string ToString() => a.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Converts the string representation of a number to its <see cref="ColorAlpha8"/> equivalent.
    /// </summary>
    /// <exception cref="FormatException"><paramref name="s"/> is not in the correct format.</exception>
    public static ColorAlpha8 Parse(ReadOnlySpan<char> s)
    {
        // Parse accepts exactly what TryParse accepts. A null string reaches this point as an
        // empty span, so it throws FormatException rather than ArgumentNullException.
        if (!TryParse(s, out var result))
        {
            // ToString copies the span's characters so the rejected input appears in the message.
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorAlpha8)}.");
        }

        return result;
    }

    /// <inheritdoc cref="Parse(ReadOnlySpan{char})"/>
    public static ColorAlpha8 Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// Converts the string representation of a number to its <see cref="ColorAlpha8"/> equivalent,
    /// return indication of whether the operation succeeded.
    /// </summary>
    /// <returns>True if the parsing operation succeeded, otherwise false.</returns>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorAlpha8 result)
    {
        // NumberStyles.Integer allows surrounding whitespace and a leading sign. Values outside 0
        // to 255 fail instead of being clamped, so "256" returns false. Empty input also fails,
        // and that includes a null string passed through the string overload. The invariant
        // culture lets ToString output parse back to the same value.
        if (byte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var alpha))
        {
            result = new ColorAlpha8(alpha);
            return true;
        }

        // On failure the result is Transparent, so callers must check the return value before
        // using it.
        result = default;
        return false;
    }

    /// <inheritdoc cref="TryParse(ReadOnlySpan{char}, out ColorAlpha8)"/>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out ColorAlpha8 result)
        => TryParse(s.AsSpan(), out result);

    /// <summary>
    /// The format provider is ignored here and in the other interface members below. Parsing always
    /// uses the invariant culture.
    /// </summary>
    static ColorAlpha8 ISpanParsable<ColorAlpha8>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        => Parse(s);

    static bool ISpanParsable<ColorAlpha8>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorAlpha8 result)
        => TryParse(s, out result);

    static bool IParsable<ColorAlpha8>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorAlpha8 result)
        => TryParse(s, out result);

    static ColorAlpha8 IParsable<ColorAlpha8>.Parse(string s, IFormatProvider? provider)
        => Parse(s);

    /// <summary>
    /// This must stay equal to eight times BytesPerPixel and agree with the Alpha8 pixel format.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 8;
    readonly int INaturalPixelInfo.BytesPerPixel => 1;
    readonly int IPixelInfo.ChannelCount => 1;
    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Alpha8;
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;
    /// <summary>
    /// The single channel is alpha, so this type always reports transparency support.
    /// </summary>
    readonly bool IPixelInfo.SupportsTransparency => true;
    readonly void IInternalImpl.InternalImplementationOnly() { }
}
