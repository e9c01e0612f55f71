/*
 * Holds a 32-bit CMYK pixel as one packed unsigned integer. It offers byte access to each channel,
 * conversion to and from the raw integer, value equality, and conversion to and from text. The
 * channel properties read and write through component helpers on the packed field, while the
 * indexer views the struct's own memory as four bytes. Parsing reads four byte tokens in C, M, Y,
 * K order, and ToString writes the channels in that same order, separated by commas.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

public struct ColorCmyk32
    : INaturalPixelInfo<ColorCmyk32>
{
    /// <summary>
    /// The only state in the struct; every channel accessor, comparison and hash goes through this
    /// packed value.
    /// </summary>
    private uint cmyk;

    public byte C
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => cmyk.GetComponent0();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => cmyk = cmyk.SetComponent0(value);
    }

    public byte M
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => cmyk.GetComponent1();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => cmyk = cmyk.SetComponent1(value);
    }

    public byte Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => cmyk.GetComponent2();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => cmyk = cmyk.SetComponent2(value);
    }

    public byte K
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => cmyk.GetComponent3();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => cmyk = cmyk.SetComponent3(value);
    }

    public uint Cmyk
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => cmyk;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => cmyk = value;
    }

    public byte this[int index]
    {
        // Views this one-element struct as a span of four bytes in memory order, so an index
        // outside 0 to 3 fails the span's bounds check instead of touching nearby memory.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorCmyk32, byte>()[index];
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorCmyk32, byte>()[index] = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorCmyk32(uint cmyk) => FromUInt32(cmyk);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator uint(ColorCmyk32 color) => color.Cmyk;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorCmyk32(
        byte c,
        byte m,
        byte y,
        byte k)
    {
        // The channels are passed to the packing helper in C, M, Y, K order, the same order the
        // getters unpack them as components 0 to 3.
        this.cmyk = ColorComponentUtil.XyzwToUInt32(c, m, y, k);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorCmyk32(uint cmyk) => this.cmyk = cmyk;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCmyk32 FromCmyk(byte c, byte m, byte y, byte k)
    {
        // Skipping zero-initialization is sound because the next line assigns the struct's only
        // field before the value is returned.
        Unsafe.SkipInit(out ColorCmyk32 result);
        result.cmyk = ColorComponentUtil.XyzwToUInt32(c, m, y, k);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCmyk32 FromUInt32(uint cmyk)
    {
        // As in FromCmyk, the single field is set right away, so skipping initialization leaves
        // nothing unassigned.
        Unsafe.SkipInit(out ColorCmyk32 result);
        result.cmyk = cmyk;
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorCmyk32 other) => this == other;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
        EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Comparing the packed integers makes two colors equal only when all four channel bytes match.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorCmyk32 a, ColorCmyk32 b) => a.cmyk == b.cmyk;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorCmyk32 a, ColorCmyk32 b) => !(a == b);

    /// <summary>
    /// The packed bits are reinterpreted as an int, and unchecked makes values above int.MaxValue
    /// wrap rather than throw; for example, 0xFFFFFFFF hashes to -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => unchecked((int)cmyk);

    /// <summary>
    /// The invariant culture keeps the text the same under any locale; for example, channels 10,
    /// 20, 30 and 40 format as "10, 20, 30, 40".
    /// </summary>
    public override readonly string ToString() =>
        string.Create(CultureInfo.InvariantCulture, $"{C}, {M}, {Y}, {K}");

    public static ColorCmyk32 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorCmyk32 result))
        {
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorCmyk32)}.");
        }

        return result;
    }

    public static ColorCmyk32 Parse(string s) => Parse(s.AsSpan());

    public static bool TryParse(
        ReadOnlySpan<char> s,
        [MaybeNullWhen(false)] out ColorCmyk32 result)
    {
        // Empty input is rejected before a tokenizer is created.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        TokenizerHelper th = new(s);

        // The && chain stops at the first token that is missing or does not parse as a byte, such
        // as 300, and result is then set to default.
        if (th.TryParseNextToken<byte>(out byte c)
            && th.TryParseNextToken<byte>(out byte m)
            && th.TryParseNextToken<byte>(out byte y)
            && th.TryParseNextToken<byte>(out byte k))
        {
            result = FromCmyk(c, m, y, k);
            return true;
        }
        else
        {
            result = default;
            return false;
        }
    }

    public static bool TryParse(
        string s,
        [MaybeNullWhen(false)] out ColorCmyk32 result) =>
        TryParse(s.AsSpan(), out result);

    /// <summary>
    /// The format provider is ignored, so parsing follows the same rules whichever culture is
    /// passed.
    /// </summary>
    static ColorCmyk32 ISpanParsable<ColorCmyk32>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorCmyk32>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorCmyk32 result) => TryParse(s, out result);

    static bool IParsable<ColorCmyk32>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorCmyk32 result) => TryParse(s!, out result);

    static ColorCmyk32 IParsable<ColorCmyk32>.Parse(string s, IFormatProvider? provider) => Parse(s);

    readonly int IPixelInfo.BitsPerPixel => 32;

    readonly int INaturalPixelInfo.BytesPerPixel => 4;

    readonly int IPixelInfo.ChannelCount => 4;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Cmyk32;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    /// <summary>
    /// None of the four channels is alpha, so this format carries no transparency.
    /// </summary>
    readonly bool IPixelInfo.SupportsTransparency => false;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
