/*
 * Defines a five-byte CMYK-plus-alpha pixel value with byte channels C, M, Y, K, A, packed with no
 * padding to match the Cmyka40 format. Equality compares all five channels, alpha included, and
 * the hash combines the same five values. ToString writes the five channels comma-separated in the
 * invariant culture, and TryParse reads five byte tokens in the same order. The IPixelInfo members
 * report 40 bits, five unsigned channels and transparency support, because alpha is stored last.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// 40bpp CMYK with alpha: five 8-bit channels, C, M, Y, K and A in memory order, packed to five bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 5)]
public struct ColorCmyka40
    : INaturalPixelInfo<ColorCmyka40>
{
    /// <summary>
    /// The declaration order, with alpha fifth, is the byte order of Cmyka40 pixels; Pack = 1 and
    /// Size = 5 keep the struct exactly that long.
    /// </summary>
    private byte c;
    private byte m;
    private byte y;
    private byte k;
    private byte a;

    public byte C
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.c;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.c = value;
    }

    public byte M
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m = value;
    }

    public byte Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.y = value;
    }

    public byte K
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.k;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.k = value;
    }

    public byte A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.a;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.a = value;
    }

    /// <summary>
    /// All five bytes are stored as given; alpha is not applied to, or premultiplied into, the ink
    /// channels.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorCmyka40(byte c, byte m, byte y, byte k, byte a)
    {
        this.c = c;
        this.m = m;
        this.y = y;
        this.k = k;
        this.a = a;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCmyka40 FromCmyka(byte c, byte m, byte y, byte k, byte a) => new ColorCmyka40(c, m, y, k, a);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorCmyka40 other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
        EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Alpha takes part in equality, so two colors with the same inks but different alpha are not
    /// equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorCmyka40 a, ColorCmyka40 b) => a.c == b.c && a.m == b.m && a.y == b.y && a.k == b.k && a.a == b.a;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorCmyka40 a, ColorCmyka40 b) => !(a == b);

    /// <summary>
    /// The hash includes the same five fields as ==, alpha among them.
    /// </summary>
    public override readonly int GetHashCode() => HashCode.Combine(this.c, this.m, this.y, this.k, this.a);

    /// <summary>
    /// The channels in order, comma separated, in the invariant culture; TryParse reads this form.
    /// </summary>
    public override readonly string ToString() =>
        string.Create(CultureInfo.InvariantCulture, $"{C}, {M}, {Y}, {K}, {A}");

    public static ColorCmyka40 Parse(ReadOnlySpan<char> s)
    {
        // Any TryParse failure becomes a FormatException that quotes the input.
        if (!TryParse(s, out ColorCmyka40 result))
        {
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorCmyka40)}.");
        }

        return result;
    }

    public static ColorCmyka40 Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// Every Parse and TryParse overload in this struct finally reaches this method.
    /// </summary>
    public static bool TryParse(
        ReadOnlySpan<char> s,
        [MaybeNullWhen(false)] out ColorCmyka40 result)
    {
        // Returning early on empty input also covers null strings, which AsSpan turns into empty
        // spans.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        // This tokenizer takes no culture argument.
        TokenizerHelper th = new(s);

        // Each of the five tokens must fit in a byte, so "0, 0, 0, 0, 256" fails on alpha. Alpha
        // is the last value read, and no end-of-input check follows it.
        if (th.TryParseNextToken<byte>(out byte c)
            && th.TryParseNextToken<byte>(out byte m)
            && th.TryParseNextToken<byte>(out byte y)
            && th.TryParseNextToken<byte>(out byte k)
            && th.TryParseNextToken<byte>(out byte a))
        {
            // The channels are built in the order they were read, matching ToString's order.
            result = new ColorCmyka40(c, m, y, k, a);
            return true;
        }
        else
        {
            // A failed parse always yields the default value, all five channels zero.
            result = default;
            return false;
        }
    }

    /// <summary>
    /// A null argument returns false through the empty check above instead of throwing.
    /// </summary>
    public static bool TryParse(
        string s,
        [MaybeNullWhen(false)] out ColorCmyka40 result) =>
        TryParse(s.AsSpan(), out result);

    static ColorCmyka40 ISpanParsable<ColorCmyka40>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorCmyka40>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorCmyka40 result) => TryParse(s, out result);

    /// <summary>
    /// Null is passed on with the null-forgiving operator; the span conversion makes it fail
    /// without throwing.
    /// </summary>
    static bool IParsable<ColorCmyka40>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorCmyka40 result) => TryParse(s!, out result);

    static ColorCmyka40 IParsable<ColorCmyka40>.Parse(string s, IFormatProvider? provider) => Parse(s);

    /// <summary>
    /// The reported sizes must match PixelFormats.Cmyka40 and the struct's Size = 5.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 40;

    readonly int INaturalPixelInfo.BytesPerPixel => 5;

    readonly int IPixelInfo.ChannelCount => 5;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Cmyka40;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    /// <summary>
    /// This is true because the fifth channel is alpha.
    /// </summary>
    readonly bool IPixelInfo.SupportsTransparency => true;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
