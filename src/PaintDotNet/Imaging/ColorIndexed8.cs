/*
 * Wraps one byte, a palette index, as an 8-bit indexed pixel, and adds equality, invariant-culture
 * text conversion and fixed pixel-format metadata. Constructors, casts and the Index property only
 * read or store that byte, and equality and hashing compare nothing else. ToString writes the
 * index as a decimal number and Parse reads it back; every parse overload ends in the span-based
 * TryParse.
 */
using System;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Sequential layout with Pack = 1 around a single byte field keeps the struct one byte in size,
/// matching BytesPerPixel.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[Serializable]
public struct ColorIndexed8
    : INaturalPixelInfo<ColorIndexed8>
    , ISpanParsable<ColorIndexed8>
{
    internal byte index;

    /// <summary>
    /// The default value holds index 0.
    /// </summary>
    public static ColorIndexed8 Zero => default;

    /// <inheritdoc/>
    public byte Index
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => index;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => index = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorIndexed8(byte index) => new(index);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator byte(ColorIndexed8 color) => color.index;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorIndexed8(byte index)
    {
        this.index = index;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorIndexed8 other) => this == other;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<ColorIndexed8, object>(this, obj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorIndexed8 a, ColorIndexed8 b) => a.index == b.index;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorIndexed8 a, ColorIndexed8 b) => !(a == b);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => index.GetHashCode();

    /// <summary>
    /// Invariant culture keeps the output culture-independent, so Parse accepts it back; for
    /// example, index 42 gives "42".
    /// </summary>
    public override readonly string ToString() => index.ToString(CultureInfo.InvariantCulture);

    public static ColorIndexed8 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorIndexed8 result))
        {
            // Reached whenever TryParse fails, such as for "256" (above the byte range), "-1" or
            // "abc".
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorIndexed8)}.");
        }

        return result;
    }

    public static ColorIndexed8 Parse(string s)
    {
        return Parse(s.AsSpan());
    }

    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorIndexed8 result)
    {
        // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 42 " and
        // "+7" both parse, while "300" fails because it overflows a byte.
        if (byte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte index))
        {
            result = new(index);
            return true;
        }

        result = default;
        return false;
    }

    public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorIndexed8 result)
    {
        // A null string becomes an empty span, so this returns false rather than throwing, and
        // Parse(string) throws FormatException for null.
        return TryParse(s.AsSpan(), out result);
    }

    /// <summary>
    /// The format provider is ignored in these interface members; parsing always uses the invariant
    /// culture.
    /// </summary>
    static ColorIndexed8 ISpanParsable<ColorIndexed8>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);
    static bool ISpanParsable<ColorIndexed8>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorIndexed8 result) => TryParse(s, out result);
    static bool IParsable<ColorIndexed8>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorIndexed8 result) => TryParse(s, out result);
    static ColorIndexed8 IParsable<ColorIndexed8>.Parse(string s, IFormatProvider? provider) => Parse(s);

    /// <inheritdoc/>
    readonly int IPixelInfo.BitsPerPixel => 8;

    /// <inheritdoc/>
    readonly int INaturalPixelInfo.BytesPerPixel => 1;

    /// <inheritdoc/>
    readonly int IPixelInfo.ChannelCount => 1;

    /// <inheritdoc/>
    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Indexed8;

    /// <inheritdoc/>
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Indexed;

    /// <inheritdoc/>
    readonly bool IPixelInfo.SupportsTransparency => false;

    readonly void IInternalImpl.InternalImplementationOnly() { }
}
