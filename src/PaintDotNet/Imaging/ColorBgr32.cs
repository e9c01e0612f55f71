using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// A color of three byte channels stored in B, G, R order, with a fourth byte X that carries no color.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential, Pack = sizeof(byte), Size = 4)]
public struct ColorBgr32
    : INaturalPixelInfo<ColorBgr32>
{
    internal byte b;
    internal byte g;
    internal byte r;
    internal byte x;

    public byte B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => b;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => b = value;
    }

    public byte G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => g;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => g = value;
    }

    public byte R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => r;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => r = value;
    }

    /// <summary>The fourth byte, which carries no color and is kept as it is.</summary>
    public byte X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => x;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => x = value;
    }

    /// <summary>The three color channels packed with the fourth byte 0.</summary>
    public readonly uint Bgr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ColorComponentUtil.XyzwToUInt32(b, g, r, 0);
    }

    /// <summary>The channels packed with B in the lowest byte; X is the highest byte.</summary>
    public readonly uint Bgrx
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ColorComponentUtil.XyzwToUInt32(b, g, r, x);
    }

    /// <summary>
    /// Luma with the ITU-R BT.601 weights 0.299, 0.587 and 0.114, truncated.
    /// </summary>
    public readonly byte Intensity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (byte)(((19595UL * r) + (38470UL * g) + (7471UL * b)) >> 16);
    }

    /// <summary>The fourth byte becomes 255.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgr32(ColorBgr24 color) => new ColorBgr32(color.B, color.G, color.R) { x = 255 };

    /// <summary>The same four bytes, alpha becoming the fourth byte.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorBgr32(ColorBgra32 color) => new ColorBgr32(color.B, color.G, color.R) { x = color.A };

    /// <summary>Swaps R and B; the fourth byte is kept.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgr32(ColorRgb32 color) => new ColorBgr32(color.B, color.G, color.R) { x = color.X };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorBgr32(byte b, byte g, byte r)
    {
        this.b = b;
        this.g = g;
        this.r = r;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr32 FromBgr(byte b, byte g, byte r) => new ColorBgr32(b, g, r);

    /// <summary>The low 24 bits of <paramref name="value"/>: B in the lowest byte, then G, then R.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgr32 FromInt24(int value) => FromBgr(
        (byte)(value & 0xff),
        (byte)((value >> 8) & 0xff),
        (byte)((value >> 16) & 0xff));

    /// <summary>Scales each 0..1 channel to 0..255 and rounds with <paramref name="mode"/>, clamping to the range.</summary>
    public static ColorBgr32 Round(ColorRgb96Float color, MidpointRounding mode = MidpointRounding.AwayFromZero) => FromBgr(
        (byte)Math.Clamp(MathF.Round(color.B * 255f, mode), 0f, 255f),
        (byte)Math.Clamp(MathF.Round(color.G * 255f, mode), 0f, 255f),
        (byte)Math.Clamp(MathF.Round(color.R * 255f, mode), 0f, 255f));

    public readonly bool Equals(ColorBgr32 other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorBgr32 a, ColorBgr32 b) => a.Bgrx == b.Bgrx;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorBgr32 a, ColorBgr32 b) => !(a == b);

    public override readonly int GetHashCode() => Bgrx.GetHashCode();

    /// <summary>Writes the channels as "B, G, R", the form that Parse reads.</summary>
    public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{B}, {G}, {R}");

    public static ColorBgr32 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorBgr32 result))
        {
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorBgr32)}.");
        }

        return result;
    }

    public static ColorBgr32 Parse(string s) => Parse(s.AsSpan());

    /// <summary>Reads three channel values in B, G, R order.</summary>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorBgr32 result)
    {
        TokenizerHelper th = new(s, CultureInfo.InvariantCulture);
        if (th.TryParseNextToken(out byte b)
            && th.TryParseNextToken(out byte g)
            && th.TryParseNextToken(out byte r)
            && th.TryLastTokenRequired())
        {
            result = FromBgr(b, g, r);
            return true;
        }

        result = default;
        return false;
    }

    public static bool TryParse(string? s, [MaybeNullWhen(false)] out ColorBgr32 result) => TryParse(s.AsSpan(), out result);

    static ColorBgr32 ISpanParsable<ColorBgr32>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorBgr32>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorBgr32 result) => TryParse(s, out result);

    static ColorBgr32 IParsable<ColorBgr32>.Parse(string s, IFormatProvider? provider) => Parse(s);

    static bool IParsable<ColorBgr32>.TryParse(string? s, IFormatProvider? provider, out ColorBgr32 result) => TryParse(s, out result);

    readonly int IPixelInfo.BitsPerPixel => 32;

    readonly int INaturalPixelInfo.BytesPerPixel => 4;

    readonly int IPixelInfo.ChannelCount => 3;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Bgr32;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    readonly bool IPixelInfo.SupportsTransparency => false;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
