/*
 * Represents one 8-byte pixel as four half-precision floats: red, green, blue and a fourth X value
 * that the pixel-format info treats as neither a channel nor transparency. Conversion operators
 * bring colors from other pixel formats into this one. Integer channels are mapped to Half through
 * ColorComponentUtil, and wider floats are narrowed by casting. The indexer and the cast from
 * ColorRgba64Half both depend on the four fields sitting in memory in declaration order. Text
 * parsing accepts three or four numeric tokens, and X becomes one when the fourth is absent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

public struct ColorRgb64Half
    : INaturalPixelInfo<ColorRgb64Half>,
      INaturalPixelInfo,
      IPixelInfo,
      IInternalImpl,
      IEquatable<ColorRgb64Half>,
      ISpanParsable<ColorRgb64Half>,
      IParsable<ColorRgb64Half>
{
#pragma warning disable CA1051
    /// <summary>
    /// The indexer reads these four fields as consecutive Halfs, so index 0 is r, 1 is g, 2 is b
    /// and 3 is x; reordering or adding fields changes what each index means.
    /// </summary>
    internal Half r, g, b, x; // DO NOT change without also updating the key addressing functions for indexing
#pragma warning restore CA1051

    public Half R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.r;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.r = value;
    }

    public Half G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.g;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.g = value;
    }

    public Half B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.b;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.b = value;
    }

    public Half X
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.x;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.x = value;
    }

    /// <summary>
    /// Drops X and keeps only the three color channels.
    /// </summary>
    public readonly ColorRgb48Half Rgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.r, this.g, this.b);
    }

    /// <summary>
    /// Only indices 0 through 3 are valid, because the span holds exactly four Halfs; any other
    /// index makes the span indexer throw IndexOutOfRangeException.
    /// </summary>
    public Half this[int index]
    {
        readonly get
        {
            // Wraps this struct itself in a one-element span without copying, and Cast then
            // reinterprets its 8 bytes as four Half values.
            ReadOnlySpan<ColorRgb64Half> thisSpan = MemoryMarshal.CreateReadOnlySpan(in this, 1);
            ReadOnlySpan<Half> thisIndexable = thisSpan.Cast<ColorRgb64Half, Half>();
            return thisIndexable[index];
        }

        set
        {
            // The setter builds its span from ref this, so the write lands in this instance's own
            // field.
            Span<ColorRgb64Half> thisSpan = MemoryMarshal.CreateSpan(ref this, 1);
            Span<Half> thisIndexable = thisSpan.Cast<ColorRgb64Half, Half>();
            thisIndexable[index] = value;
        }
    }

    /// <summary>
    /// Weights each channel by 0.299, 0.587 and 0.114 and sums in float before narrowing to Half;
    /// for example, R = G = B = 1 gives about 1.0, which rounds to Half 1.
    /// </summary>
    public readonly Half Intensity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (Half)(0.114f * (float)this.B + 0.587f * (float)this.G + 0.299f * (float)this.R);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgb64Half(Half r, Half g, Half b)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.x = Half.One;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgb64Half(Half r, Half g, Half b, Half x)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.x = x;
    }

    /// <summary>
    /// Half.Equals counts two NaNs as equal, while the == operator below does not, so a color with
    /// a NaN channel equals itself here but not under ==.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorRgb64Half other) =>
        this.r.Equals(other.r) &&
        this.g.Equals(other.g) &&
        this.b.Equals(other.b) &&
        this.x.Equals(other.x);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorRgb64Half lhs, ColorRgb64Half rhs) =>
        lhs.r == rhs.r &&
        lhs.g == rhs.g &&
        lhs.b == rhs.b &&
        lhs.x == rhs.x;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorRgb64Half lhs, ColorRgb64Half rhs) => !(lhs == rhs);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() =>
        HashCodeUtil.CombineHashCodes(
            this.r.GetHashCode(),
            this.g.GetHashCode(),
            this.b.GetHashCode(),
            this.x.GetHashCode());

    /// <summary>
    /// The gray conversions copy the converted intensity into all three color channels, and X
    /// becomes one through the three-argument constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgb64Half(ColorGray8 color)
    {
        Half channel = ColorComponentUtil.Convert8UTo16F(color.Intensity);
        return new(channel, channel, channel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorGray16 color)
    {
        Half channel = ColorComponentUtil.Convert16UTo16F(color.Intensity);
        return new(channel, channel, channel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgb64Half(ColorGray16Half color)
    {
        Half channel = color.Intensity;
        return new(channel, channel, channel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorGray32Float color)
    {
        Half channel = (Half)color.Intensity;
        return new(channel, channel, channel);
    }

    /// <summary>
    /// Sources with three channels leave X at one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgb64Half(ColorBgr24 color) => new(
        ColorComponentUtil.Convert8UTo16F(color.R),
        ColorComponentUtil.Convert8UTo16F(color.G),
        ColorComponentUtil.Convert8UTo16F(color.B));

    /// <summary>
    /// The fourth byte is converted like a color channel and carried into X.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorBgr32 color) => new(
        ColorComponentUtil.Convert8UTo16F(color.R),
        ColorComponentUtil.Convert8UTo16F(color.G),
        ColorComponentUtil.Convert8UTo16F(color.B),
        ColorComponentUtil.Convert8UTo16F(color.X));

    /// <summary>
    /// Each 16-bit channel is scaled to Half by ColorComponentUtil.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorBgr48 color) => new(
        ColorComponentUtil.Convert16UTo16F(color.R),
        ColorComponentUtil.Convert16UTo16F(color.G),
        ColorComponentUtil.Convert16UTo16F(color.B));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgb64Half(ColorRgb24 color) => new(
        ColorComponentUtil.Convert8UTo16F(color.R),
        ColorComponentUtil.Convert8UTo16F(color.G),
        ColorComponentUtil.Convert8UTo16F(color.B));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorRgb32 color) => new(
        ColorComponentUtil.Convert8UTo16F(color.R),
        ColorComponentUtil.Convert8UTo16F(color.G),
        ColorComponentUtil.Convert8UTo16F(color.B),
        ColorComponentUtil.Convert8UTo16F(color.X));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorRgb48 color) => new(
        ColorComponentUtil.Convert16UTo16F(color.R),
        ColorComponentUtil.Convert16UTo16F(color.G),
        ColorComponentUtil.Convert16UTo16F(color.B));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorRgb64Half(ColorRgb48Half color) => new(
        color.R,
        color.G,
        color.B);

    /// <summary>
    /// Float-to-Half casts round to the nearest Half, and magnitudes above Half's largest finite
    /// value, 65504, become infinity.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorRgb96Float color) => new(
        (Half)color.R,
        (Half)color.G,
        (Half)color.B);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorRgb128Float color) => new(
        (Half)color.R,
        (Half)color.G,
        (Half)color.B,
        (Half)color.X);

    /// <summary>
    /// Reinterprets the source's eight bytes as r, g, b and x in order. No channel is converted, so
    /// the source's fourth value lands in X unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorRgb64Half(ColorRgba64Half color) =>
        Unsafe.BitCast<ColorRgba64Half, ColorRgb64Half>(color);

    /// <summary>
    /// Formats with the invariant culture, so the output does not depend on the current culture;
    /// for example, it gives "1, 0.5, 0, 1".
    /// </summary>
    public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{R}, {G}, {B}, {X}");

    /// <summary>
    /// Throws FormatException whenever TryParse would return false, and quotes the input in the
    /// message.
    /// </summary>
    public static ColorRgb64Half Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out ColorRgb64Half result))
        {
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb64Half)}.");
        }

        return result;
    }

    public static ColorRgb64Half Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// Fails on empty input or when fewer than three tokens parse as Half. No token past the fourth
    /// is read, so later text has no effect on the result.
    /// </summary>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb64Half result)
    {
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        TokenizerHelper tokenizer = new(s, null);
        if (tokenizer.TryParseNextToken(null, out Half comp0) &&
            tokenizer.TryParseNextToken(null, out Half comp1) &&
            tokenizer.TryParseNextToken(null, out Half comp2))
        {
            // Three tokens are enough; for example, "0.2, 0.4, 0.6" gives X = 1, just as the
            // three-argument constructor would.
            if (!tokenizer.TryParseNextToken(null, out Half comp3))
            {
                comp3 = Half.One;
            }

            result = new(comp0, comp1, comp2, comp3);
            return true;
        }

        result = default;
        return false;
    }

    public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgb64Half result) =>
        TryParse(s.AsSpan(), out result);

    /// <summary>
    /// The format provider is ignored here and in the other interface members, and every one of
    /// them forwards to the public overloads.
    /// </summary>
    static ColorRgb64Half ISpanParsable<ColorRgb64Half>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) =>
        Parse(s);

    static bool ISpanParsable<ColorRgb64Half>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb64Half result) =>
        TryParse(s, out result);

    static bool IParsable<ColorRgb64Half>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorRgb64Half result) =>
        TryParse(s, out result);

    static ColorRgb64Half IParsable<ColorRgb64Half>.Parse(string s, IFormatProvider? provider) =>
        Parse(s);

    /// <summary>
    /// The pixel is 64 bits, or 8 bytes, because it holds four 16-bit Halfs.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 64;
    readonly int INaturalPixelInfo.BytesPerPixel => 8;

    /// <summary>
    /// Only R, G and B count as channels, so X is storage that is not reported as a channel.
    /// </summary>
    readonly int IPixelInfo.ChannelCount => 3;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb64Half;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;

    /// <summary>
    /// X is not reported as alpha, so this format claims no transparency even though X can hold any
    /// value.
    /// </summary>
    readonly bool IPixelInfo.SupportsTransparency => false;

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
