/*
 * Defines an eight-byte CMYK pixel value with four ushort channels laid out C, M, Y, K with no
 * padding, matching the Cmyk64 format. Equality compares each channel, and the hash combines the
 * same four values, so equal colors hash alike. ToString writes the channels comma-separated in
 * the invariant culture, and TryParse reads four ushort tokens back. The IPixelInfo members report
 * 64 bits, four unsigned-integer channels and no transparency.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// 64bpp CMYK: four 16-bit channels, C, M, Y and K in memory order, with no alpha.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8)]
public struct ColorCmyk64
    : INaturalPixelInfo<ColorCmyk64>
{
    /// <summary>
    /// The declaration order c, m, y, k is the memory order in raw Cmyk64 pixels, and Pack = 1 with
    /// Size = 8 leaves no room for another field.
    /// </summary>
    private ushort c;
    private ushort m;
    private ushort y;
    private ushort k;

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

    /// <summary>
    /// Channels are stored as given, with no clamping or scaling across the full 0..65535 range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorCmyk64(ushort c, ushort m, ushort y, ushort k)
    {
        this.c = c;
        this.m = m;
        this.y = y;
        this.k = k;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCmyk64 FromCmyk(ushort c, ushort m, ushort y, ushort k) => new ColorCmyk64(c, m, y, k);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorCmyk64 other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
        EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Each channel is compared directly, since there is no packed form to compare in one step.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorCmyk64 a, ColorCmyk64 b) => a.c == b.c && a.m == b.m && a.y == b.y && a.k == b.k;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorCmyk64 a, ColorCmyk64 b) => !(a == b);

    /// <summary>
    /// The hash combines the same four fields that == compares, so equal colors always hash
    /// equally.
    /// </summary>
    public override readonly int GetHashCode() => HashCode.Combine(this.c, this.m, this.y, this.k);

    /// <summary>
    /// The channels in order, comma separated, in the invariant culture; TryParse reads this form.
    /// </summary>
    public override readonly string ToString() =>
        string.Create(CultureInfo.InvariantCulture, $"{C}, {M}, {Y}, {K}");

    public static ColorCmyk64 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorCmyk64 result))
        {
            // The message includes the rejected input text.
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorCmyk64)}.");
        }

        return result;
    }

    public static ColorCmyk64 Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// This overload is the one that all the Parse and TryParse entry points below finally reach.
    /// </summary>
    public static bool TryParse(
        ReadOnlySpan<char> s,
        [MaybeNullWhen(false)] out ColorCmyk64 result)
    {
        // Empty input is rejected before a tokenizer is created; null strings also end up here,
        // because AsSpan turns them into empty spans.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        // This tokenizer is built without a culture argument, unlike the one in the BGR structs.
        TokenizerHelper th = new(s);

        // The && chain stops at the first token that is missing or not a ushort. The fourth value
        // is the last thing checked, and there is no end-of-input check after it.
        if (th.TryParseNextToken<ushort>(out ushort c)
            && th.TryParseNextToken<ushort>(out ushort m)
            && th.TryParseNextToken<ushort>(out ushort y)
            && th.TryParseNextToken<ushort>(out ushort k))
        {
            result = new ColorCmyk64(c, m, y, k);
            return true;
        }
        else
        {
            // A failed parse always leaves the default color, all channels zero.
            result = default;
            return false;
        }
    }

    /// <summary>
    /// Null input is accepted despite the non-nullable parameter type: AsSpan yields an empty span,
    /// and the empty check above returns false.
    /// </summary>
    public static bool TryParse(
        string s,
        [MaybeNullWhen(false)] out ColorCmyk64 result) =>
        TryParse(s.AsSpan(), out result);

    static ColorCmyk64 ISpanParsable<ColorCmyk64>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorCmyk64>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorCmyk64 result) => TryParse(s, out result);

    /// <summary>
    /// The null-forgiving operator is there because the string overload above turns null into an
    /// empty span and returns false, never throwing.
    /// </summary>
    static bool IParsable<ColorCmyk64>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorCmyk64 result) => TryParse(s!, out result);

    static ColorCmyk64 IParsable<ColorCmyk64>.Parse(string s, IFormatProvider? provider) => Parse(s);

    /// <summary>
    /// These values must agree with PixelFormats.Cmyk64 and the struct's size of 8.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 64;

    readonly int INaturalPixelInfo.BytesPerPixel => 8;

    readonly int IPixelInfo.ChannelCount => 4;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Cmyk64;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    readonly bool IPixelInfo.SupportsTransparency => false;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
