/*
 * Defines a ten-byte CMYK-plus-alpha pixel value with ushort channels C, M, Y, K, A, byte-packed
 * to match the Cmyka80 format. It mirrors the 40-bit variant at 16 bits per channel. Equality and
 * hashing cover all five channels, alpha included. ToString writes them comma-separated in the
 * invariant culture, and TryParse reads five ushort tokens back in that order. The IPixelInfo
 * members report 80 bits, five unsigned-integer channels and transparency support.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// 80bpp CMYK with alpha: five 16-bit channels, C, M, Y, K and A in memory order, packed to ten bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 10)]
public struct ColorCmyka80
    : INaturalPixelInfo<ColorCmyka80>
{
    /// <summary>
    /// The field order c, m, y, k, a is the memory order of Cmyka80 pixels. Pack = 1 keeps the five
    /// ushorts in exactly 10 bytes with no padding.
    /// </summary>
    private ushort c;
    private ushort m;
    private ushort y;
    private ushort k;
    private ushort a;

    public ushort C
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.c;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.c = value;
    }

    public ushort M
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m = value;
    }

    public ushort Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.y = value;
    }

    public ushort K
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.k;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.k = value;
    }

    public ushort A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.a;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.a = value;
    }

    /// <summary>
    /// Values are stored unchanged over the full 0..65535 range; alpha does not scale the other
    /// channels.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorCmyka80(ushort c, ushort m, ushort y, ushort k, ushort a)
    {
        this.c = c;
        this.m = m;
        this.y = y;
        this.k = k;
        this.a = a;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCmyka80 FromCmyka(ushort c, ushort m, ushort y, ushort k, ushort a) => new ColorCmyka80(c, m, y, k, a);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorCmyka80 other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
        EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Alpha counts in equality, so the same inks with different alpha compare unequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorCmyka80 a, ColorCmyka80 b) => a.c == b.c && a.m == b.m && a.y == b.y && a.k == b.k && a.a == b.a;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorCmyka80 a, ColorCmyka80 b) => !(a == b);

    /// <summary>
    /// Combining the same five fields as == keeps hashing consistent with equality.
    /// </summary>
    public override readonly int GetHashCode() => HashCode.Combine(this.c, this.m, this.y, this.k, this.a);

    /// <summary>
    /// The channels in order, comma separated, in the invariant culture; TryParse reads this form.
    /// </summary>
    public override readonly string ToString() =>
        string.Create(CultureInfo.InvariantCulture, $"{C}, {M}, {Y}, {K}, {A}");

    /// <summary>
    /// Any TryParse failure becomes a FormatException that includes the rejected input.
    /// </summary>
    public static ColorCmyka80 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorCmyka80 result))
        {
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorCmyka80)}.");
        }

        return result;
    }

    public static ColorCmyka80 Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// All the parse entry points below reach this overload in the end.
    /// </summary>
    public static bool TryParse(
        ReadOnlySpan<char> s,
        [MaybeNullWhen(false)] out ColorCmyka80 result)
    {
        // Empty input fails at once; null strings arrive here as empty spans and fail the same
        // way.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        // This tokenizer is constructed without a culture argument.
        TokenizerHelper th = new(s);

        // Parsing stops at the first token that is missing or over 65535. Alpha is read last, and
        // nothing checks for extra tokens after it.
        if (th.TryParseNextToken<ushort>(out ushort c)
            && th.TryParseNextToken<ushort>(out ushort m)
            && th.TryParseNextToken<ushort>(out ushort y)
            && th.TryParseNextToken<ushort>(out ushort k)
            && th.TryParseNextToken<ushort>(out ushort a))
        {
            // The channels are assigned in the order read, which is the same order ToString
            // writes.
            result = new ColorCmyka80(c, m, y, k, a);
            return true;
        }
        else
        {
            // On failure the result is the default value, all five channels zero.
            result = default;
            return false;
        }
    }

    /// <summary>
    /// Null input returns false through the empty check instead of throwing.
    /// </summary>
    public static bool TryParse(
        string s,
        [MaybeNullWhen(false)] out ColorCmyka80 result) =>
        TryParse(s.AsSpan(), out result);

    static ColorCmyka80 ISpanParsable<ColorCmyka80>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorCmyka80>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorCmyka80 result) => TryParse(s, out result);

    /// <summary>
    /// The null-forgiving operator only satisfies the compiler; null still fails cleanly through
    /// the empty-span path.
    /// </summary>
    static bool IParsable<ColorCmyka80>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorCmyka80 result) => TryParse(s!, out result);

    static ColorCmyka80 IParsable<ColorCmyka80>.Parse(string s, IFormatProvider? provider) => Parse(s);

    /// <summary>
    /// These values must stay consistent with PixelFormats.Cmyka80 and Size = 10.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 80;

    readonly int INaturalPixelInfo.BytesPerPixel => 10;

    readonly int IPixelInfo.ChannelCount => 5;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Cmyka80;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    /// <summary>
    /// Alpha is the fifth stored channel, which is why transparency is reported.
    /// </summary>
    readonly bool IPixelInfo.SupportsTransparency => true;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
