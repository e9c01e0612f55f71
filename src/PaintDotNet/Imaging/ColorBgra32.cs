using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a color in 32-bit BGRA.
/// </summary>
[Serializable]
public struct ColorBgra32
    : IRgbaPixelInfo<ColorBgra32>
{
    private uint bgra;

    /// <summary>All four channels zero: default(ColorBgra32).</summary>
    public static ColorBgra32 Zero => default;

    /// <summary>
    /// Gets or sets the blue component.
    /// </summary>
    public byte B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent0(bgra);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent0(bgra, value);
    }

    /// <summary>
    /// Gets or sets the green component.
    /// </summary>
    public byte G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent1(bgra);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent1(bgra, value);
    }

    /// <summary>
    /// Gets or sets the red component.
    /// </summary>
    public byte R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent2(bgra);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent2(bgra, value);
    }

    /// <summary>
    /// Gets or sets the alpha component.
    /// </summary>
    public byte A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent3(bgra);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent3(bgra, value);
    }

    /// <summary>
    /// Gets or sets the packed 32-bit BGRA value of this instance.
    /// </summary>
    public uint Bgra
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => bgra;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = value;
    }

    /// <summary>
    /// Gets the packed 24-bit BGR value of this instance.
    /// </summary>
    public readonly ColorBgr24 Bgr
    {
        // The mask drops the alpha byte and keeps the low 24 bits.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ColorBgr24.FromInt24((int)Bgra & 0x00ffffff);
    }

    /// <summary>
    /// Gets or sets the value of a specific channel, by index.
    /// </summary>
    /// <param name="index">Index into the color channels array, between 0 and 3, inclusive.</param>
    /// <returns>The value of the color channel at the requested index.</returns>
    public byte this[int index]
    {
        // Indexes the four bytes in memory order of the packed value. An index outside 0..3 throws
        // IndexOutOfRangeException.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorBgra32, byte>()[index];
        // Writes through a span over this instance, so the change lands in place.
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorBgra32, byte>()[index] = value;
    }

    /// <summary>
    /// Gets the intensity of this color.
    /// </summary>
    public readonly byte Intensity
    {
        // The fixed-point weights are 0.114, 0.587 and 0.299 times 65536, and they sum to exactly
        // 65536. White gives (255*65536)>>16 = 255, so the result always fits a byte.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (byte)(((7471 * B) + (38470 * G) + (19595 * R)) >> 16);
    }

    /// <summary>
    /// Gets the intensity of this color, as a floating-point value.
    /// </summary>
    public readonly float IntensityFloat
    {
        // Same weights as Intensity, scaled to 0..1 instead of 0..255.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ((0.114f * B) + (0.587f * G) + (0.299f * R)) / 255f;
    }

    /// <summary>
    /// Bit-casts the input <see cref="uint"/> value to its corresponding packed <see cref="Bgra"/> value.
    /// </summary>
    /// <param name="bgra">The input value.</param>
    /// <returns>The <see cref="uint"/> value interpreted as a packed <see cref="Bgra"/> value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorBgra32(uint bgra) => FromUInt32(bgra);

    /// <summary>
    /// Converts the packed 32-bit <see cref="Bgra"/> value of a given <see cref="ColorBgra32"/> instance
    /// into an arbitrary <see cref="uint"/> value.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>The <see cref="Bgra"/> value of <paramref name="color"/> as a <see cref="uint"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator uint(ColorBgra32 color) => color.Bgra;

    /// <summary>
    /// Converts a <see cref="ColorGray8"/> into a <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>A new instance of <see cref="ColorBgra32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra32(ColorGray8 color)
    {
        // Gray is replicated into all three channels and made opaque.
        return FromBgra(color.Intensity, color.Intensity, color.Intensity, 255);
    }

    /// <summary>
    /// Converts a <see cref="ColorBgr24"/> into a <see cref="ColorBgra32"/>.
    /// The alpha channel is set to opaque.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>A new instance of <see cref="ColorBgra32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra32(ColorBgr24 color)
    {
        return FromUInt32(color.Bgr | 0xff000000);
    }

    /// <summary>
    /// Bit casts a <see cref="ColorBgr32"/> into a <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>A new instance of <see cref="ColorBgra32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorBgra32(ColorBgr32 color)
    {
        // The fourth byte is taken as alpha unchanged, which is why this cast is explicit.
        return FromUInt32(color.Bgrx);
    }

    /// <summary>
    /// Converts a <see cref="ColorBgra32"/> into a <see cref="Color"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>An equivalent instance of <see cref="Color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Color(ColorBgra32 color) => Color.FromArgb(color.A, color.R, color.G, color.B);

    /// <summary>
    /// Converts a <see cref="Color"/> into a <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>An equivalent instance of <see cref="ColorBgra32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra32(Color color) => FromBgra(color.B, color.G, color.R, color.A);

    /// <summary>
    /// Converts a <see cref="ColorRgb24"/> into a <see cref="ColorBgra32"/>.
    /// The alpha channel is set to opaque.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>A new instance of <see cref="ColorBgra32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra32(ColorRgb24 color)
    {
        return (ColorBgra32)(ColorBgr24)color;
    }

    /// <summary>
    /// Converts a <see cref="ColorRgb32"/> into a <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>A new instance of <see cref="ColorBgra32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorBgra32(ColorRgb32 color)
    {
        // Goes through ColorBgr32, so the fourth byte becomes alpha unchanged, as with that cast.
        return (ColorBgra32)(ColorBgr32)color;
    }

    /// <summary>
    /// Converts a <see cref="ColorRgba32"/> into a <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <returns>A new instance of <see cref="ColorBgra32"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorBgra32(ColorRgba32 color)
    {
        // Swaps the first and third bytes, exchanging R and B, while G and A stay in place.
        return FromUInt32(ColorComponentUtil.XyzwToZyxw(color.Rgba));
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="b">The blue component.</param>
    /// <param name="g">The green component.</param>
    /// <param name="r">The red component.</param>
    /// <param name="a">The alpha component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorBgra32(byte b, byte g, byte r, byte a)
    {
        bgra = ColorComponentUtil.XyzwToUInt32(b, g, r, a);
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="bgr">The BGR value.</param>
    /// <param name="a">The alpha value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorBgra32(ColorBgr24 bgr, byte a)
    {
        // Alpha goes into the top byte above the 24-bit BGR value.
        bgra = bgr.Bgr | ((uint)a << 24);
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="bgr">The BGR value.</param>
    /// <param name="a">The alpha value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorBgra32(ColorBgr24 bgr, ColorAlpha8 a)
    {
        bgra = bgr.Bgr | ((uint)(byte)a << 24);
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="bgra">The packed 32-bit BGRA value.</param>
    /// <remarks>This function exists to disambiguate a constructor call like <c>new ColorBgra32(0x12345678)</c>.</remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorBgra32(uint bgra)
    {
        this.bgra = bgra;
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="b">The blue component.</param>
    /// <param name="g">The green component.</param>
    /// <param name="r">The red component.</param>
    /// <param name="a">The alpha component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 FromBgra(byte b, byte g, byte r, byte a)
    {
        // Skipping zero-init is sound only because bgra is the sole field and is assigned next.
        // Any added field must be set here too.
        Unsafe.SkipInit(out ColorBgra32 result);
        result.bgra = ColorComponentUtil.XyzwToUInt32(b, g, r, a);
        return result;
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColorBgra32"/>.
    /// </summary>
    /// <param name="bgra">The packed 32-bit BGRA value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 FromUInt32(uint bgra)
    {
        // As in FromBgra, the single field is assigned right away, so skipping zero-init leaves
        // nothing unset.
        Unsafe.SkipInit(out ColorBgra32 result);
        result.bgra = bgra;
        return result;
    }

    /// <summary>
    /// Converts this color to its corresponding premultiplied representation.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly ColorPbgra32 ToPremultiplied()
    {
        // The color channels are scaled by alpha and alpha is stored as-is.
        return ColorPbgra32.FromBgra(
            ByteUtil.FastScale(B, A),
            ByteUtil.FastScale(G, A),
            ByteUtil.FastScale(R, A),
            A);
    }

    /// <summary>
    /// Returns a <see cref="ColorBgra32"/> whose components are the "ceiling" representations
    /// of the corresponding components of <paramref name="color"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 Ceiling(ColorRgba128Float color)
    {
        // Components are scaled from 0..1 to 0..255 and clamped before the byte cast, so
        // out-of-range inputs saturate instead of wrapping. For example, 0.5 gives 127.5: Ceiling
        // gives 128, Floor 127, Truncate 127.
        return FromBgra(
            (byte)Math.Clamp(MathF.Ceiling(color.B * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Ceiling(color.G * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Ceiling(color.R * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Ceiling(color.A * 255.0f), 0.0f, 255.0f));
    }

    /// <summary>
    /// Returns a <see cref="ColorBgra32"/> whose components are the "floor" representations
    /// of the corresponding components of <paramref name="color"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 Floor(ColorRgba128Float color)
    {
        return FromBgra(
            (byte)Math.Clamp(MathF.Floor(color.B * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Floor(color.G * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Floor(color.R * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Floor(color.A * 255.0f), 0.0f, 255.0f));
    }

    /// <summary>
    /// Returns a <see cref="ColorBgra32"/> whose components are the "rounded" representations
    /// of the corresponding components of <paramref name="color"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    /// <param name="mode">The rounding mode to use.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 Round(ColorRgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // With the default AwayFromZero, 127.5 rounds to 128. ToEven also yields 128 here, but
        // 126.5 would give 126.
        return FromBgra(
            (byte)Math.Clamp(MathF.Round(color.B * 255.0f, mode), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Round(color.G * 255.0f, mode), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Round(color.R * 255.0f, mode), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Round(color.A * 255.0f, mode), 0.0f, 255.0f));
    }

    /// <summary>
    /// Returns a <see cref="ColorBgra32"/> whose components are the "truncated" representations
    /// of the corresponding components of <paramref name="color"/>.
    /// </summary>
    /// <param name="color">The input color.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorBgra32 Truncate(ColorRgba128Float color)
    {
        // Negative inputs truncate toward zero and then clamp to 0; -0.3 gives -76.5, then -76,
        // then 0.
        return FromBgra(
            (byte)Math.Clamp(MathF.Truncate(color.B * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Truncate(color.G * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Truncate(color.R * 255.0f), 0.0f, 255.0f),
            (byte)Math.Clamp(MathF.Truncate(color.A * 255.0f), 0.0f, 255.0f));
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorBgra32 other) => this == other;

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<ColorBgra32, object?>(this, obj);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorBgra32 a, ColorBgra32 b) => a.bgra == b.bgra;

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorBgra32 a, ColorBgra32 b) => !(a == b);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => unchecked((int)bgra);

    /// <inheritdoc/>
    public override readonly string ToString()
    {
        // Invariant culture keeps the output parseable by TryParse regardless of the current
        // culture.
        IFormatProvider formatProvider = CultureInfo.InvariantCulture;

        return string.Create(
            formatProvider,
            $"{B}, {G}, {R}, {A}");
    }

    /// <inheritdoc/>
    public static ColorBgra32 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorBgra32 result))
        {
            // The message repeats the rejected input. A null string reaches here as empty.
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorBgra32)}.");
        }

        return result;
    }

    /// <inheritdoc/>
    public static ColorBgra32 Parse(string s) => Parse(s.AsSpan());

    /// <inheritdoc/>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorBgra32 result)
    {
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        if (s[0] == '#')
        {
            // Only "#" plus 6 or 8 hex digits is accepted. The length is checked before parsing,
            // so any whitespace counts against the digit count.
            if (!(s.Length == 7 || s.Length == 9))
            {
                result = default;
                return false;
            }

            if (uint.TryParse(
                s.Slice(1),
                NumberStyles.HexNumber,
                CultureInfo.InvariantCulture,
                out uint bgra))
            {
                // The hex text reads as AARRGGBB, so the last two digits land in the lowest byte,
                // which is blue. For example, "#FF8000" gives b=0x00, g=0x80, r=0xFF, a=0xFF.
                byte b = ColorComponentUtil.GetComponent0(bgra);
                byte g = ColorComponentUtil.GetComponent1(bgra);
                byte r = ColorComponentUtil.GetComponent2(bgra);
                // Six-digit input carries no alpha and is treated as opaque.
                byte a = ((s.Length) == 7) ? (byte)0xff : ColorComponentUtil.GetComponent3(bgra);
                result = FromBgra(b, g, r, a);
                return true;
            }
            else
            {
                result = default;
                return false;
            }
        }
        else
        {
            // The comma-list form takes four byte tokens in B, G, R, A order, the same order
            // ToString writes. Any token outside 0..255 fails.
            TokenizerHelper th = new(s, null);

            if (th.TryParseNextToken(null, out byte b)
                && th.TryParseNextToken(null, out byte g)
                && th.TryParseNextToken(null, out byte r)
                && th.TryParseNextToken(null, out byte a))
            {
                result = FromBgra(b, g, r, a);
                return true;
            }
            else
            {
                result = default;
                return false;
            }
        }
    }

    /// <inheritdoc/>
    public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorBgra32 result) => TryParse(s.AsSpan(), out result);

    static ColorBgra32 ISpanParsable<ColorBgra32>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);
    static bool ISpanParsable<ColorBgra32>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorBgra32 result) => TryParse(s, out result);
    /// <summary>
    /// A null string becomes an empty span and returns false. The provider is ignored by all four
    /// interface members.
    /// </summary>
    static bool IParsable<ColorBgra32>.TryParse(string? s, IFormatProvider? provider, out ColorBgra32 result) => TryParse(s, out result);
    static ColorBgra32 IParsable<ColorBgra32>.Parse(string s, IFormatProvider? provider) => Parse(s);

    readonly int IPixelInfo.BitsPerPixel { get => 32; }
    readonly int INaturalPixelInfo.BytesPerPixel { get => 4; }
    readonly int IPixelInfo.ChannelCount { get => 4; }
    readonly PixelFormat IPixelInfo.PixelFormat { get => PixelFormats.Bgra32; }
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation { get => PixelFormatNumericRepresentation.UnsignedInteger; }
    readonly bool IPixelInfo.SupportsTransparency { get => true; }
    readonly RgbaFormat IRgbaPixelInfo.RgbaFormat { get => RgbaFormat.Bgra; }
    readonly void IInternalImpl.InternalImplementationOnly() { }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ColorBgra32 Blend(ColorBgra32 ca, ColorBgra32 cb, byte cbAlpha)
    {
        // ca keeps the share of coverage that cbAlpha leaves over, scaled by its own alpha. cb
        // gets cbAlpha scaled by its alpha.
        byte caAlpha = ByteUtil.FastScale((byte)(255 - cbAlpha), ca.A);
        byte cbAlpha2 = ByteUtil.FastScale(cbAlpha, cb.A);
        ushort finalAlpha = (ushort)(caAlpha + cbAlpha2);
        // The divisor setup for finalAlpha is computed once and reused for all three channels.
        FastDivisionHelpers.GetMasValues(finalAlpha, out uint mul, out uint shift, out int shiftIsNegative);
        // Dividing the alpha-weighted sum by finalAlpha turns the blend back into straight
        // (non-premultiplied) color.
        uint r = FastDivisionHelpers.ApplyMasValues((uint)ca.R * caAlpha + (uint)cb.R * cbAlpha2, mul, shift, shiftIsNegative);
        uint g = FastDivisionHelpers.ApplyMasValues((uint)ca.G * caAlpha + (uint)cb.G * cbAlpha2, mul, shift, shiftIsNegative);
        uint b = FastDivisionHelpers.ApplyMasValues((uint)ca.B * caAlpha + (uint)cb.B * cbAlpha2, mul, shift, shiftIsNegative);
        return ColorBgra32.FromBgra((byte)b, (byte)g, (byte)r, (byte)finalAlpha);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ColorBgra32 Overwrite(ColorBgra32 a, ColorBgra32 b, byte ba)
    {
        // Both ends are short-circuited. At 255, b is returned unchanged, including its color
        // channels when b.A is 0, which a division by the blended alpha would not preserve.
        if (ba == 0)
        {
            return a;
        }
        else if (ba == byte.MaxValue)
        {
            return b;
        }
        else
        {
            return Blend(a, b, ba);
        }
    }

    /// <summary>
    /// Blends four colors with 16-bit fixed-point weights. Color channels are averaged weighted by
    /// each color's alpha, so transparent inputs contribute no color. The result's alpha is the
    /// weighted alpha sum shifted down by 16 bits.
    /// </summary>
    internal static ColorBgra32 BlendColors4W16IP(
        ColorBgra32 c1, uint w1,
        ColorBgra32 c2, uint w2,
        ColorBgra32 c3, uint w3,
        ColorBgra32 c4, uint w4)
    {
        // Alpha-weighted coverage, accumulated in uint. The largest value that keeps W2 within a
        // byte is 255*65536, which is reached when the weights total 65536.
        uint W = (c1.A * w1) + (c2.A * w2) + (c3.A * w3) + (c4.A * w4);
        // Adding 32768 before the shift rounds to the nearest 1/65536 step. With weights totaling
        // 65536 and every alpha 255, W = 255*65536 and W2 = 255.
        uint W2 = (W + 32768U) >> 16;

        uint R;
        uint G;
        uint B;

        // W2 of zero means the rounded coverage is below one alpha step (W < 32768). The color is
        // zeroed rather than divided. Any nonzero W2 guarantees W >= 32768, so the division below
        // never divides by zero.
        if (W2 == 0)
        {
            R = 0;
            G = 0;
            B = 0;
        }
        else
        {
            // Despite its name, R accumulates the blue channel (and B the red one). The FromBgra
            // call below passes R in the blue slot, so the channels line up. Each term can reach
            // 255*255*65536, so long keeps the four-term sum from overflowing.
            R =                (uint)((((long)c1.A * c1.B * w1) + ((long)c2.A * c2.B * w2) + ((long)c3.A * c3.B * w3) + ((long)c4.A * c4.B * w4)) / W);
            G =                (uint)((((long)c1.A * c1.G * w1) + ((long)c2.A * c2.G * w2) + ((long)c3.A * c3.G * w3) + ((long)c4.A * c4.G * w4)) / W);
            B =                (uint)((((long)c1.A * c1.R * w1) + ((long)c2.A * c2.R * w2) + ((long)c3.A * c3.R * w3) + ((long)c4.A * c4.R * w4)) / W);
        }

        // W2 is narrowed to a byte. It stays a valid alpha only while the weights total at most
        // 65536.
        return ColorBgra32.FromBgra((byte)R, (byte)G, (byte)B, (byte)W2);
    }
}
