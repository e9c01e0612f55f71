/*
 * Packs an 8-bit-per-channel RGBA color into one uint, with red, green and blue in the low 24 bits
 * and alpha in the top byte. Every accessor, conversion, equality check and hash reads or writes
 * that single field, so any two values with the same bits are interchangeable. Floating-point
 * colors are brought in through four rounding helpers that scale by 255 and clamp. Text goes out
 * through ToString as four decimal numbers, and comes in through TryParse, which accepts that
 * decimal form or a hex form; Parse and the interface members all route through it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

[Serializable]
public struct ColorRgba32
    : INaturalPixelInfo<ColorRgba32>
    , IRgbaPixelInfo<ColorRgba32>
    , ISpanParsable<ColorRgba32>
    , IParsable<ColorRgba32>
{
    /// <summary>
    /// The only state of the struct; component 3 is alpha, as the constructors that shift alpha
    /// left by 24 show.
    /// </summary>
    private uint rgba;

    /// <inheritdoc cref="IColorRgb{T}.R"/>
    public byte R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get
        {
            return rgba.GetComponent0();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            rgba = ColorComponentUtil.SetComponent0(rgba, value);
        }
    }

    /// <inheritdoc cref="IColorRgb{T}.G"/>
    public byte G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get
        {
            return rgba.GetComponent1();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            rgba = ColorComponentUtil.SetComponent1(rgba, value);
        }
    }

    /// <inheritdoc cref="IColorRgb{T}.B"/>
    public byte B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get
        {
            return rgba.GetComponent2();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            rgba = ColorComponentUtil.SetComponent2(rgba, value);
        }
    }

    /// <inheritdoc cref="IColorWriteableAlpha{T}.A"/>
    public byte A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get
        {
            return rgba.GetComponent3();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            rgba = ColorComponentUtil.SetComponent3(rgba, value);
        }
    }

    /// <inheritdoc cref="IColorRgba{T}.Rgba"/>
    public uint Rgba
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get
        {
            return rgba;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            rgba = value;
        }
    }

    /// <summary>
    /// Masks off the alpha byte and keeps the low 24 bits as the color.
    /// </summary>
    public readonly ColorRgb24 Rgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ColorRgb24.FromInt24((int)Rgba & 0xffffff);
    }

    /// <summary>
    /// Allows for byte access to the components of a <see cref="ColorRgba32"/>.
    /// </summary>
    public byte this[int index]
    {
        // Reinterprets the struct as four bytes, so the order follows the uint's in-memory layout
        // (index 0 is the low byte on little-endian machines); an index outside 0..3 throws from
        // the span indexer.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgba32, byte>()[index];

        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgba32, byte>()[index] = value;
    }

    /// <summary>
    /// Gets a representative value for how bright/dark the color is.
    /// </summary>
    public readonly byte Intensity
    {
        // Fixed-point form of the 0.114/0.587/0.299 weights scaled by 65536; the weights sum to
        // exactly 65536, so white gives 255*65536 >> 16 = 255, and the largest sum fits easily in
        // an int.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (byte)((7471 * B + 38470 * G + 19595 * R) >> 16);
    }

    /// <summary>
    /// Gets a representative value for how bright/dark the color is.
    /// </summary>
    public readonly float IntensityFloat
    {
        // Same weights in floating point, divided by 255 so the result lies in 0..1 rather than
        // 0..255.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (0.114f * B + 0.587f * G + 0.299f * R) / 255f;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgba32(uint rgba) => FromUInt32(rgba);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator uint(ColorRgba32 color) => color.Rgba;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba32(ColorGray8 color) => FromRgba(color.Intensity, color.Intensity, color.Intensity, 0xff);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba32(ColorBgr24 color) => (ColorRgba32)(ColorRgb24)color;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgba32(ColorBgr32 color) => (ColorRgba32)(ColorRgb32)color;

    /// <summary>
    /// Swaps the first and third bytes, turning BGRA order into RGBA while leaving green and alpha
    /// in place.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba32(ColorBgra32 color) => FromUInt32(ColorComponentUtil.XyzwToZyxw(color.Bgra));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba32(Color color) => FromRgba(color.R, color.G, color.B, color.A);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba32(ColorRgb24 color) => FromRgba(color.R, color.G, color.B, 0xff);

    /// <summary>
    /// The fourth byte of the source is kept unchanged as alpha, whatever it holds.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgba32(ColorRgb32 color) => FromUInt32(color.Rgbx);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba32(byte r, byte g, byte b, byte a)
    {
        this.rgba = ColorComponentUtil.XyzwToUInt32(r, g, b, a);
    }

    /// <inheritdoc cref="ColorComponentUtil.XyzwToUInt32(byte, byte, byte, byte)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba32(ColorRgb24 rgb, byte a)
    {
        // The alpha byte is ORed into bits 24 to 31 on top of the packed color.
        this.rgba = rgb.Rgb | ((uint)a << 24);
    }

    /// <inheritdoc cref="ColorComponentUtil.XyzwToUInt32(byte, byte, byte, byte)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba32(ColorRgb24 rgb, ColorAlpha8 a)
    {
        this.rgba = rgb.Rgb | ((uint)(byte)a << 24);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba32(uint rgba)
    {
        this.rgba = rgba;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba32 FromRgba(byte r, byte g, byte b, byte a)
    {
        // Zero-initialization is skipped because the single field is fully assigned on the next
        // line.
        Unsafe.SkipInit(out ColorRgba32 c);
        c.rgba = ColorComponentUtil.XyzwToUInt32(r, g, b, a);
        return c;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba32 FromUInt32(uint rgba)
    {
        // As in FromRgba, the skipped initialization is safe only because rgba is written before c
        // is returned.
        Unsafe.SkipInit(out ColorRgba32 c);
        c.rgba = rgba;
        return c;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly ColorPrgba32 ToPremultiplied()
    {
        // Each color channel is scaled by alpha through ByteUtil.FastScale; alpha itself is passed
        // through unchanged.
        return ColorPrgba32.FromRgba(
            ByteUtil.FastScale(R, A),
            ByteUtil.FastScale(G, A),
            ByteUtil.FastScale(B, A),
            A);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba32 Ceiling(ColorRgba128Float color)
    {
        // Each channel is multiplied by 255, rounded up, then clamped to 0..255 before the byte
        // cast so out-of-range inputs saturate instead of wrapping; for example 0.5 becomes 127.5
        // and then 128.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Ceiling(color.R * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Ceiling(color.G * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Ceiling(color.B * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Ceiling(color.A * 255f), 0f, 255f));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba32 Floor(ColorRgba128Float color)
    {
        // For 0.5 the scaled value 127.5 becomes 127; negative inputs clamp to 0.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Floor(color.R * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Floor(color.G * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Floor(color.B * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Floor(color.A * 255f), 0f, 255f));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba32 Round(ColorRgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // With the default AwayFromZero mode 127.5 becomes 128; the caller may pass another
        // MidpointRounding mode.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Round(color.R * 255f, mode), 0f, 255f),
            (byte)Math.Clamp(MathF.Round(color.G * 255f, mode), 0f, 255f),
            (byte)Math.Clamp(MathF.Round(color.B * 255f, mode), 0f, 255f),
            (byte)Math.Clamp(MathF.Round(color.A * 255f, mode), 0f, 255f));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba32 Truncate(ColorRgba128Float color)
    {
        // Drops the fractional part, giving the same result as Floor for the non-negative values
        // that survive the clamp.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Truncate(color.R * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Truncate(color.G * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Truncate(color.B * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Truncate(color.A * 255f), 0f, 255f));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorRgba32 other)
    {
        return this == other;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        // Delegates to EquatableUtil, which receives the boxed object and this value.
        return EquatableUtil.Equals(this, obj);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorRgba32 a, ColorRgba32 b)
    {
        // Equality compares the packed bits, so all four channels, including alpha, must match.
        return a.rgba == b.rgba;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorRgba32 a, ColorRgba32 b)
    {
        return !(a == b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        // The packed bits themselves serve as the hash, which is consistent with the equality
        // operator.
        return (int)rgba;
    }

    public override readonly string ToString()
    {
        IFormatProvider cultureInvariant = CultureInfo.InvariantCulture;

        // Invariant culture fixes the digits, giving text such as "255, 128, 0, 255" in R, G, B, A
        // order.
        return string.Create(
            cultureInvariant,
            $"{R}, {G}, {B}, {A}");
    }

    public static ColorRgba32 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorRgba32 result))
        {
            // The message includes the rejected input text.
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgba32)}.");
        }

        return result;
    }

    public static ColorRgba32 Parse(string s)
    {
        // A null string becomes an empty span, so it fails parsing and throws FormatException
        // here.
        return Parse(s.AsSpan());
    }

    public static bool TryParse(
        ReadOnlySpan<char> s,
        [MaybeNullWhen(false)] out ColorRgba32 result)
    {
        // Empty input, including a null string passed in through the string overload, is rejected
        // with a default result.
        if (s.IsEmpty)
        {
            result = default(ColorRgba32);
            return false;
        }

        if (s[0] == '#')
        {
            // 1234567
            // #XXXXXX
            //
            // 123456789
            // #XXXXXXXX

            if (s.Length != 7 && s.Length != 9)
            {
                result = default(ColorRgba32);
                return false;
            }

            // The digits after '#' are read as one hexadecimal number, so the last two digits land
            // in component 0.
            if (!uint.TryParse(s[1..], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
            {
                result = default(ColorRgba32);
                return false;
            }

            // For "#FF8000" the parsed value is 0x00FF8000: component 0 is 0x00 (blue), component
            // 1 is 0x80 and component 2 is 0xFF (red).
            byte rb = argb.GetComponent0();
            byte gb = argb.GetComponent1();
            byte bb = argb.GetComponent2();
            // A 6-digit form has no alpha digits and is made fully opaque.
            byte ab = s.Length == 7 ? (byte)0xff : argb.GetComponent3();

            // Passing component 2 first and component 0 third puts the leading hex pair into R, so
            // "#FF8000" becomes R 255, G 128, B 0, A 255.
            result = ColorRgba32.FromRgba(bb, gb, rb, ab);
        }
        else
        {
            // The non-hex branch uses the tokenizer to read the R, G, B, A byte form that ToString
            // writes.
            var th = new TokenizerHelper(s, null);

            // All four tokens must parse as bytes, read in R, G, B, A order; the first failure
            // stops the chain and the whole parse is rejected.
            if (!th.TryParseNextToken(null, out byte rb)
                || !th.TryParseNextToken(null, out byte gb)
                || !th.TryParseNextToken(null, out byte bb)
                || !th.TryParseNextToken(null, out byte ab))
            {
                result = default(ColorRgba32);
                return false;
            }

            result = ColorRgba32.FromRgba(rb, gb, bb, ab);
        }

        return true;
    }

    public static bool TryParse(
        string? s,
        [MaybeNullWhen(false)] out ColorRgba32 result)
    {
        return TryParse(s.AsSpan(), out result);
    }

    static ColorRgba32 ISpanParsable<ColorRgba32>.Parse(
        ReadOnlySpan<char> s,
        IFormatProvider? provider)
    {
        // The format provider is ignored; parsing always uses the invariant rules above.
        return Parse(s);
    }

    static bool ISpanParsable<ColorRgba32>.TryParse(
        ReadOnlySpan<char> s,
        IFormatProvider? provider,
        out ColorRgba32 result)
    {
        return TryParse(s, out result);
    }

    static bool IParsable<ColorRgba32>.TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out ColorRgba32 result)
    {
        return TryParse(s, out result);
    }

    static ColorRgba32 IParsable<ColorRgba32>.Parse(
        string s,
        IFormatProvider? provider)
    {
        return Parse(s);
    }

    /// <summary>
    /// Describes the packed layout to the pixel-format system: four unsigned 8-bit channels in 32
    /// bits, with transparency.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 32;

    readonly int INaturalPixelInfo.BytesPerPixel => 4;

    readonly int IPixelInfo.ChannelCount => 4;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgba32;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    readonly bool IPixelInfo.SupportsTransparency => true;

    /// <summary>
    /// Declares the channel order as RGBA, matching the order the R, G, B and A properties read
    /// from the packed field.
    /// </summary>
    readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Rgba;

    /// <summary>
    /// Empty body; the member exists only to satisfy the IInternalImpl interface.
    /// </summary>
    readonly void IInternalImpl.InternalImplementationOnly() { }
}
