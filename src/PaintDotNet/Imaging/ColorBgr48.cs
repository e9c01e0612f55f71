/*
 * Defines a six-byte BGR pixel value with ushort channels, packed at ushort alignment to match the
 * Bgr48 format. Bgr packs the channels into one ulong with a zero top ushort, and that packed
 * value drives equality and hashing. Values come from RGB48, from widened 8-bit BGR, from float
 * colors or from packed integers. ToString and TryParse use the same invariant-culture "B, G, R"
 * text, with each channel in 0..65535. The IPixelInfo members report 48 bits, three unsigned
 * channels and no transparency.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// A color of three ushort channels stored in B, G, R order.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential, Pack = sizeof(ushort), Size = 6)]
public struct ColorBgr48
    : INaturalPixelInfo<ColorBgr48>
{
    /// <summary>
    /// The declaration order b, g, r is the memory order of Bgr48 pixels, and the struct's fixed
    /// size of 6 depends on there being exactly these three ushorts.
    /// </summary>
    internal ushort b;
    internal ushort g;
    internal ushort r;

    public ushort B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => b;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => b = value;
    }

    public ushort G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => g;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => g = value;
    }

    public ushort R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => r;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => r = value;
    }

    /// <summary>The channels packed with B in the lowest ushort; the fourth ushort is 0.</summary>
    public readonly ulong Bgr
    {
        // The top 16 bits are always zero, so the packed value compares all three channels and
        // nothing else.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ColorComponentUtil.XyzwToUInt64(b, g, r, 0);
    }

    /// <summary>
    /// Luma with the ITU-R BT.601 weights 0.299, 0.587 and 0.114, truncated.
    /// </summary>
    public readonly ushort Intensity
    {
        // The arithmetic is done in 64 bits because a product such as 38470 × 65535 =
        // 2,521,131,450 is already past int range. For white the sum is 65536 × 65535, and
        // shifting right by 16 gives back 65535.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (ushort)(((19595UL * r) + (38470UL * g) + (7471UL * b)) >> 16);
    }

    /// <summary>
    /// The conversion only reorders channels and keeps full 16-bit precision.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgr48(ColorRgb48 color) => FromBgr(color.B, color.G, color.R);

    /// <summary>Widens each channel, 255 becoming 65535.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgr48(ColorBgr24 color) => FromBgr(
        ColorComponentUtil.Convert8UTo16U(color.B),
        ColorComponentUtil.Convert8UTo16U(color.G),
        ColorComponentUtil.Convert8UTo16U(color.R));

    /// <summary>
    /// No scaling happens here; the arguments are stored as given in the full 0..65535 range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorBgr48(ushort b, ushort g, ushort r)
    {
        this.b = b;
        this.g = g;
        this.r = r;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr48 FromBgr(ushort b, ushort g, ushort r) => new ColorBgr48(b, g, r);

    /// <summary>The low 48 bits of <paramref name="value"/>: B in the lowest ushort, then G, then R.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr48 FromInt48(long value) => FromBgr(
        (ushort)(value & 0xffff),
        (ushort)((value >> 16) & 0xffff),
        (ushort)((value >> 32) & 0xffff));

    /// <summary>Scales each 0..1 channel to 0..65535 and rounds with <paramref name="mode"/>, clamping to the range.</summary>
    public static ColorBgr48 Round(ColorRgb96Float color, MidpointRounding mode = MidpointRounding.AwayFromZero) => FromBgr(
        (ushort)Math.Clamp(MathF.Round(color.B * 65535f, mode), 0f, 65535f),
        (ushort)Math.Clamp(MathF.Round(color.G * 65535f, mode), 0f, 65535f),
        (ushort)Math.Clamp(MathF.Round(color.R * 65535f, mode), 0f, 65535f));

    public readonly bool Equals(ColorBgr48 other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Equality uses the packed ulong; it relies on the zero fourth ushort in Bgr to ignore
    /// padding.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorBgr48 a, ColorBgr48 b) => a.Bgr == b.Bgr;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorBgr48 a, ColorBgr48 b) => !(a == b);

    /// <summary>
    /// The hash comes from the same packed value as ==, which keeps hashing consistent with
    /// equality.
    /// </summary>
    public override readonly int GetHashCode() => Bgr.GetHashCode();

    /// <summary>Writes the channels as "B, G, R", the form that Parse reads.</summary>
    public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{B}, {G}, {R}");

    public static ColorBgr48 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorBgr48 result))
        {
            // The rejected text appears in the message, using the same wording as the other color
            // structs.
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorBgr48)}.");
        }

        return result;
    }

    /// <summary>
    /// A null string becomes an empty span rather than throwing at this call.
    /// </summary>
    public static ColorBgr48 Parse(string s) => Parse(s.AsSpan());

    /// <summary>Reads three channel values in B, G, R order.</summary>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorBgr48 result)
    {
        // The tokenizer uses the invariant culture, matching the format ToString produces.
        TokenizerHelper th = new(s, CultureInfo.InvariantCulture);
        // Each token must parse as a ushort, so "70000, 0, 0" fails. All three values and the
        // final TryLastTokenRequired check must succeed, in that order.
        if (th.TryParseNextToken(out ushort b)
            && th.TryParseNextToken(out ushort g)
            && th.TryParseNextToken(out ushort r)
            && th.TryLastTokenRequired())
        {
            result = FromBgr(b, g, r);
            return true;
        }

        // A failed parse leaves the default color, all channels zero.
        result = default;
        return false;
    }

    /// <summary>
    /// Null input turns into an empty span and goes through the same tokenizer path instead of
    /// throwing.
    /// </summary>
    public static bool TryParse(string? s, [MaybeNullWhen(false)] out ColorBgr48 result) => TryParse(s.AsSpan(), out result);

    /// <summary>
    /// The format provider is ignored here and in the interface members below, so parsing always
    /// behaves as in TryParse above.
    /// </summary>
    static ColorBgr48 ISpanParsable<ColorBgr48>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorBgr48>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorBgr48 result) => TryParse(s, out result);

    static ColorBgr48 IParsable<ColorBgr48>.Parse(string s, IFormatProvider? provider) => Parse(s);

    static bool IParsable<ColorBgr48>.TryParse(string? s, IFormatProvider? provider, out ColorBgr48 result) => TryParse(s, out result);

    /// <summary>
    /// These values must stay in step with PixelFormats.Bgr48 and the struct's fixed size of 6.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 48;

    readonly int INaturalPixelInfo.BytesPerPixel => 6;

    readonly int IPixelInfo.ChannelCount => 3;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Bgr48;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    readonly bool IPixelInfo.SupportsTransparency => false;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
