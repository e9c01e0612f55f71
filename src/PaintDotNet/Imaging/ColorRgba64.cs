using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an RGBA color with 16 bits per each of the red, green, blue, and alpha channels.
/// </summary>
/// <remarks>
/// <para>
/// In Paint.NET, bitmaps store premultiplied color values.
/// </para>
/// <para>
/// The main methods for converting from 128-bpp (32-bits per channel) floating-point color
/// values are:
/// </para>
/// <list type="bullet">
/// <item><see cref="Ceiling"/></item>
/// <item><see cref="Floor"/></item>
/// <item><see cref="Round(ColorRgba128Float, MidpointRounding)"/></item>
/// <item><see cref="Truncate"/></item>
/// </list>
/// </remarks>
[Serializable]
public struct ColorRgba64
    : INaturalPixelInfo<ColorRgba64>, IEquatable<ColorRgba64>, IRgbaPixelInfo<ColorRgba64>, ISpanParsable<ColorRgba64>, IParsable<ColorRgba64>
{
    /// <summary>
    /// This is the only field, so the struct is exactly 8 bytes. Alpha sits in bits 48..63 and RGB
    /// in bits 0..47. The indexer, Unsafe.BitCast and BytesPerPixel all depend on this size.
    /// </summary>
    private ulong rgba;

    /// <summary>
    /// Gets or sets the 16-bit value for the red channel.
    /// </summary>
    public ushort R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent0(rgba);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent0(rgba, value);
    }

    /// <summary>
    /// Gets or sets the 16-bit value for the green channel.
    /// </summary>
    public ushort G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent1(rgba);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent1(rgba, value);
    }

    /// <summary>
    /// Gets or sets the 16-bit value for the blue channel.
    /// </summary>
    public ushort B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent2(rgba);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent2(rgba, value);
    }

    /// <summary>
    /// Gets or sets the 16-bit value for the alpha channel.
    /// </summary>
    public ushort A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent3(rgba);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent3(rgba, value);
    }

    /// <summary>
    /// Gets or sets the 64-bit RGBA color value. This is {R, G, B, A} as 16 bits per channel.
    /// </summary>
    public ulong Rgba
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => rgba;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = value;
    }

    /// <summary>
    /// Gets the RGB part of this color, as a <see cref="ColorRgb48"/>.
    /// </summary>
    public readonly ColorRgb48 Rgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ColorRgb48.FromInt48((long)Rgba & 0x0000_FFFF_FFFF_FFFF);
    }

    /// <summary>
    /// Gets a value from this pixel by channel index, where 0=R, 1=G, 2=B, and 3=A.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public ushort this[int index]
    {
        readonly get
        {
            // This reinterprets the 8-byte struct as four ushorts. Index 0 being R relies on
            // little-endian layout, where the lowest 16 bits come first. An index outside 0..3
            // fails the span bounds check.
            ReadOnlySpan<ushort> ces = MemoryMarshal.Cast<ColorRgba64, ushort>(MemoryMarshal.CreateReadOnlySpan(in this, 1));
            return ces[index];
        }

        set
        {
            // This writes through a span over this instance, so it mutates the struct in place.
            // Calling it on a copy changes only the copy.
            Span<ushort> ces = MemoryMarshal.Cast<ColorRgba64, ushort>(MemoryMarshal.CreateSpan(ref this, 1));
            ces[index] = value;
        }
    }

    /// <summary>
    /// Gets the "intensity" or luminomsoty of the color, as a 16-bit value. This effectively
    /// precomputes the RGB to grayscale conversion formula.
    /// </summary>
    public readonly ushort Intensity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (ushort)((7471u * B + 38470u * G + 19595u * R) >>> 16);
    }

    /// <summary>
    /// Gets the "intensity" or luminomsoty of the color, as a <see cref="float"/>. This
    /// effectively precomputes the RGB to grayscale conversion formula.
    /// </summary>
    public readonly float IntensityFloat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ((0.114f * B) + (0.587f * G) + (0.299f * R)) / 65535;
    }

    /// <inheritdoc cref="FromUInt64(ulong)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgba64(ulong rgba)
    {
        return FromUInt64(rgba);
    }

    /// <inheritdoc cref="Rgba"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ulong(ColorRgba64 color)
    {
        return color.Rgba;
    }

    /// <inheritdoc cref="ColorRgb48.op_Implicit(ColorGray8)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorGray8 color)
    {
        // The 8-bit intensity is widened to 16 bits and used for all three channels, with alpha
        // forced to opaque.
        ushort v = ColorComponentUtil.Convert8UTo16U(color.Intensity);
        return new(v, v, v, 0xFFFF);
    }

    /// <inheritdoc cref="ColorRgb48.op_Implicit(ColorGray16)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorGray16 color)
    {
        return new(color.Intensity, color.Intensity, color.Intensity, 0xFFFF);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorBgr24 color)
    {
        // This goes through the matching RGB-ordered 8-bit type, so channel reordering and
        // 8-to-16-bit widening each happen in one place.
        return (ColorRgba64)(ColorRgb24)color;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgba64(ColorBgr32 color)
    {
        return (ColorRgba64)(ColorRgba32)color;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorBgr48 color)
    {
        return (ColorRgba64)(ColorRgb48)color;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorBgra32 color)
    {
        return (ColorRgba64)(ColorRgba32)color;
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(Color color)
    {
        // This routes through ColorBgra32, so the result carries only 8 bits of precision per
        // channel, widened afterward.
        return (ColorRgba64)(ColorBgra32)color;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorBgra64 color)
    {
        // This swaps the first and third 16-bit lanes, exchanging B and R. G and A stay in place.
        ulong rgba64 = ColorComponentUtil.XyzwToZyxw(color.Bgra);
        return FromUInt64(rgba64);
    }

    /// <inheritdoc cref="ColorRgb48.op_Implicit(ColorRgb24)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorRgb24 color)
    {
        return FromRgba(
            ColorComponentUtil.Convert8UTo16U(color.R),
            ColorComponentUtil.Convert8UTo16U(color.G),
            ColorComponentUtil.Convert8UTo16U(color.B),
            0xFFFF);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgba64(ColorRgb32 color)
    {
        return (ColorRgba64)(ColorRgba32)color;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorRgb48 color)
    {
        // 0xFFFF in bits 48..63 makes the result fully opaque. The OR leaves the RGB bits in 0..47
        // as they are.
        ulong rgba64 = color.Rgb | 0xFFFF_0000_0000_0000UL;
        return FromUInt64(rgba64);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorRgb64 color)
    {
        // The 8 bytes are reinterpreted as-is, so whatever ColorRgb64 holds in its upper 16 bits
        // becomes A.
        return Unsafe.BitCast<ColorRgb64, ColorRgba64>(color);
    }

    /// <summary>
    /// Converts a 32-bit RGBA color into the equivalent 64-bit RGBA color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgba64(ColorRgba32 color)
    {
        // All four channels, including alpha, are widened. An 8-bit alpha of 255 therefore becomes
        // 65535.
        ulong zyxw = ColorComponentUtil.XyzwToUInt64(
            ColorComponentUtil.Convert8UTo16U(color.R),
            ColorComponentUtil.Convert8UTo16U(color.G),
            ColorComponentUtil.Convert8UTo16U(color.B),
            ColorComponentUtil.Convert8UTo16U(color.A));
        return FromUInt64(zyxw);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorRgba64"/> structure with the specified
    /// 16-bit values for the components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba64(ushort r, ushort g, ushort b, ushort a)
    {
        rgba = ColorComponentUtil.XyzwToUInt64(r, g, b, a);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorRgba64"/> structure with the specified
    /// <see cref="ColorRgb48"/> and 16-bit alpha value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba64(ColorRgb48 rgb, ushort a)
    {
        // Alpha is shifted into bits 48..63. rgb.Rgb supplies the low 48 bits.
        rgba = rgb.Rgb | ((ulong)a << 48);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorRgba64"/> structure with the specified
    /// 64-bit RGBA value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba64(ulong rgba)
    {
        this.rgba = rgba;
    }

    /// <inheritdoc cref="ColorRgba64(ushort, ushort, ushort, ushort)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba64 FromRgba(ushort r, ushort g, ushort b, ushort a)
    {
        ColorRgba64 result;
        // Assigning the single field fully initializes the struct, so no separate zeroing is
        // needed.
        result.rgba = ColorComponentUtil.XyzwToUInt64(r, g, b, a);

        return result;
    }

    /// <inheritdoc cref="ColorRgba64(ulong)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba64 FromUInt64(ulong rgba)
    {
        ColorRgba64 result;
        result.rgba = rgba;

        return result;
    }

    /// <summary>
    /// Converts the color to a <see cref="ColorPrgba64"/>, which has premultiplied color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly ColorPrgba64 ToPremultiplied()
    {
        // R * A is at most 65535 * 65535 = 4,294,836,225, which fits in a uint. For example, R =
        // 65535 and A = 32768 gives 32768. Alpha passes through unchanged.
        return ColorPrgba64.FromRgba(
            (ushort)UInt32Util.FastDivideBy65535((uint)R * A),
            (ushort)UInt32Util.FastDivideBy65535((uint)G * A),
            (ushort)UInt32Util.FastDivideBy65535((uint)B * A),
            A);
    }

    /// <summary>
    /// Converts a floating-point color to an integer color with "ceiling" semantics.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba64 Ceiling(ColorRgba128Float color)
    {
        // Clamping before the cast keeps out-of-range floats, such as values above 1.0 or below 0,
        // from being cast directly to ushort. For 0.5, 0.5 * 65535 = 32767.5, so Ceiling gives
        // 32768 and Floor gives 32767.
        return FromRgba(
            (ushort)Math.Clamp(MathF.Ceiling(color.R * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Ceiling(color.G * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Ceiling(color.B * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Ceiling(color.A * 65535), 0, 65535));
    }

    /// <summary>
    /// Converts a floating-point color to an integer color with "floor" semantics.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba64 Floor(ColorRgba128Float color)
    {
        return FromRgba(
            (ushort)Math.Clamp(MathF.Floor(color.R * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Floor(color.G * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Floor(color.B * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Floor(color.A * 65535), 0, 65535));
    }

    /// <summary>
    /// Converts a floating-point color to an integer color with "round" semantics.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba64 Round(ColorRgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // The default here is AwayFromZero, not the ToEven default of MathF.Round. For 32767.5
        // both modes give 32768, but 32766.5 gives 32767 away from zero and 32766 to even.
        return FromRgba(
            (ushort)Math.Clamp(MathF.Round(color.R * 65535, mode), 0, 65535),
            (ushort)Math.Clamp(MathF.Round(color.G * 65535, mode), 0, 65535),
            (ushort)Math.Clamp(MathF.Round(color.B * 65535, mode), 0, 65535),
            (ushort)Math.Clamp(MathF.Round(color.A * 65535, mode), 0, 65535));
    }

    /// <summary>
    /// Converts a floating-point color to an integer color with "truncate" semantics.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorRgba64 Truncate(ColorRgba128Float color)
    {
        // For inputs in 0..1, truncation matches Floor. Negative results clamp to 0 under either
        // method.
        return FromRgba(
            (ushort)Math.Clamp(MathF.Truncate(color.R * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Truncate(color.G * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Truncate(color.B * 65535), 0, 65535),
            (ushort)Math.Clamp(MathF.Truncate(color.A * 65535), 0, 65535));
    }

    /// <summary>
    /// Determines if this instance is equal to another <see cref="ColorRgba64"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorRgba64 other)
    {
        return this == other;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines if two instances of <see cref="ColorRgba64"/> are equal to each other.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorRgba64 a, ColorRgba64 b)
    {
        // Equality compares the raw 64-bit value. Two colors are equal only if every channel
        // matches exactly, with no tolerance.
        return a.rgba == b.Rgba;
    }

    /// <summary>
    /// Determines if two instances of <see cref="ColorRgba64"/> are not equal to each other.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorRgba64 a, ColorRgba64 b)
    {
        return !(a == b);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        // The hash uses the same 64-bit value as ==, which keeps Equals and GetHashCode
        // consistent.
        return rgba.GetHashCode();
    }

    /// <inheritdoc/>
    public override readonly string ToString()
    {
        // The invariant culture keeps the numbers independent of the current locale. The R, G, B,
        // A order matches the order TryParse reads.
        return string.Create(CultureInfo.InvariantCulture, $"{R}, {G}, {B}, {A}");
    }

    /// <summary>
    /// Parses a span as if it were a <see cref="ColorRgba64"/> primitive, in the {r16, g16, b16,
    /// a16} format.
    /// </summary>
    /// <exception cref="FormatException">
    /// s was empty or consisted only of whitespace.
    /// -or-
    /// s did not contain a valid <see cref="ColorRgba64"/>.
    /// </exception>
    public static ColorRgba64 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorRgba64 result))
        {
            // Parse(string) with a null string also ends here, via the empty span.
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgba64)}.");
        }

        return result;
    }

    /// <inheritdoc cref="Parse(ReadOnlySpan{char})"/>
    public static ColorRgba64 Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// Attempts to parse a span as if it were a <see cref="ColorRgba64"/> primitive, in the {r16,
    /// g16, b16, a16} format.
    /// </summary>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgba64 result)
    {
        // A null string passed to the string overloads arrives here as an empty span, so it
        // returns false rather than throwing.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        TokenizerHelper tokenizer = new(s, null);

        // This short-circuits at the first channel that fails to parse, and the result is left as
        // default.
        if ((tokenizer.TryParseNextToken(null, out ushort r) &&
             tokenizer.TryParseNextToken(null, out ushort g) &&
             tokenizer.TryParseNextToken(null, out ushort b) &&
             tokenizer.TryParseNextToken(null, out ushort a)))
        {
            result = FromRgba(r, g, b, a);
            return true;
        }
        else
        {
            result = default;
            return false;
        }
    }

    /// <inheritdoc cref="TryParse(ReadOnlySpan{char}, out ColorRgba64)"/>
    public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgba64 result) => TryParse(s.AsSpan(), out result);

    /// <inheritdoc/>
    static ColorRgba64 ISpanParsable<ColorRgba64>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    /// <inheritdoc/>
    static bool ISpanParsable<ColorRgba64>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgba64 result) => TryParse(s, out result);

    /// <inheritdoc/>
    static bool IParsable<ColorRgba64>.TryParse(string? s, IFormatProvider? provider, out ColorRgba64 result) => TryParse(s, out result);

    /// <inheritdoc/>
    static ColorRgba64 IParsable<ColorRgba64>.Parse(string s, IFormatProvider? provider) => Parse(s);

    /// <summary>
    /// These values must agree with the 8-byte, four-channel layout of the rgba field.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 64;
    readonly int INaturalPixelInfo.BytesPerPixel => 8;
    readonly int IPixelInfo.ChannelCount => 4;
    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgba64;
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;
    readonly bool IPixelInfo.SupportsTransparency => true;
    readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Rgba;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
