using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using PaintDotNet.Numerics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a premultiplied-alpha RGBA color with each channel stored as a 16-bit floating-point value.
/// </summary>
public struct ColorPrgba64Half
    : IRgbaPixelInfo<ColorPrgba64Half>,
      IEquatable<ColorPrgba64Half>,
      ISpanParsable<ColorPrgba64Half>
{
    /// <summary>
    /// An instance representing the transparent color.
    /// </summary>
    public static ColorPrgba64Half Transparent
    {
        // default sets all four Half fields to positive zero, which is the transparent color.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new();
    }

    /// <summary>
    /// The fields are declared in r, g, b, a order, and the indexer at 435 relies on that order for
    /// indices 0 to 3.
    /// </summary>
    internal Half r;
    /// <summary>
    /// Gets or sets the red component.
    /// </summary>
    public Half R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => r;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => r = value;
    }

    internal Half g;
    /// <summary>
    /// Gets or sets the green component.
    /// </summary>
    public Half G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => g;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => g = value;
    }

    internal Half b;
    /// <summary>
    /// Gets or sets the blue component.
    /// </summary>
    public Half B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => b;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => b = value;
    }

    internal Half a;
    /// <summary>
    /// Gets or sets the alpha component.
    /// </summary>
    public Half A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => a;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => a = value;
    }

    /// <summary>
    /// Gets or sets a component of the color.
    /// </summary>
    /// <param name="index">The zero-based channel index (0=R, 1=G, 2=B, 3=A).</param>
    public Half this[int index]
    {
        // Views the four Half fields as a span in declaration order; an index outside 0 to 3
        // throws IndexOutOfRangeException.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorPrgba64Half, Half>()[index];
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorPrgba64Half, Half>()[index] = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorPrgba64Half"/> struct.
    /// </summary>
    /// <param name="r">The red component of the color.</param>
    /// <param name="g">The green component of the color.</param>
    /// <param name="b">The blue component of the color.</param>
    /// <param name="a">The alpha component of the color.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorPrgba64Half(Half r, Half g, Half b, Half a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorPrgba64Half other)
    {
        // Half.Equals treats NaN as equal to NaN, unlike operator ==, so a color holding NaN
        // equals itself here. GetHashCode combines the per-channel Half hashes to stay consistent
        // with this method.
        return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Half == makes any NaN channel unequal, so x == x is false when x holds a NaN, even though
    /// Equals(x) is true. Positive and negative zero compare equal in both.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorPrgba64Half lhs, ColorPrgba64Half rhs) => lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorPrgba64Half lhs, ColorPrgba64Half rhs) => !(lhs == rhs);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(r.GetHashCode(), g.GetHashCode(), b.GetHashCode(), a.GetHashCode());

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64Half(ColorGray8 color)
    {
        // Opaque sources get alpha Half.One, so the color channels are already premultiplied
        // without scaling.
        Half eightBitChannelAsHalf = ColorComponentUtil.Convert8UTo16F(color.Intensity);
        return new(eightBitChannelAsHalf, eightBitChannelAsHalf, eightBitChannelAsHalf, Half.One);
    }

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64Half(ColorGray16 color)
    {
        // Explicit because 16-bit levels are 1/65535 (about 0.0000153) apart, while Half values
        // just below 1 are 2^-11 (about 0.00049) apart, so neighboring levels collapse. The 8-bit
        // sources, 1/255 apart, stay distinct and convert implicitly.
        Half channelAsHalf = ColorComponentUtil.Convert16UTo16F(color.Intensity);
        return new(channelAsHalf, channelAsHalf, channelAsHalf, Half.One);
    }

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64Half(ColorGray16Half color)
    {
        // Already Half, so the intensity is copied unchanged into all three color channels.
        Half intensity = color.Intensity;
        return new(intensity, intensity, intensity, Half.One);
    }

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64Half(ColorGray32Float color)
    {
        // Narrowing float to Half rounds to about three significant digits, and magnitudes beyond
        // Half's finite range become infinity.
        Half intensity = (Half)color.Intensity;
        return new(intensity, intensity, intensity, Half.One);
    }

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64Half(ColorBgr24 color)
        => new(ColorComponentUtil.Convert8UTo16F(color.R), ColorComponentUtil.Convert8UTo16F(color.G), ColorComponentUtil.Convert8UTo16F(color.B), Half.One);

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64Half(ColorBgr48 color)
        => new(ColorComponentUtil.Convert16UTo16F(color.R), ColorComponentUtil.Convert16UTo16F(color.G), ColorComponentUtil.Convert16UTo16F(color.B), Half.One);

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64Half(ColorPbgra32 color)
        => new(ColorComponentUtil.Convert8UTo16F(color.R), ColorComponentUtil.Convert8UTo16F(color.G), ColorComponentUtil.Convert8UTo16F(color.B), ColorComponentUtil.Convert8UTo16F(color.A));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64Half(ColorPbgra64 color)
        => new(ColorComponentUtil.Convert16UTo16F(color.R), ColorComponentUtil.Convert16UTo16F(color.G), ColorComponentUtil.Convert16UTo16F(color.B), ColorComponentUtil.Convert16UTo16F(color.A));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64Half(ColorPrgba32 color)
        => new(ColorComponentUtil.Convert8UTo16F(color.R), ColorComponentUtil.Convert8UTo16F(color.G), ColorComponentUtil.Convert8UTo16F(color.B), ColorComponentUtil.Convert8UTo16F(color.A));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64Half(ColorPrgba64 color)
        => new(ColorComponentUtil.Convert16UTo16F(color.R), ColorComponentUtil.Convert16UTo16F(color.G), ColorComponentUtil.Convert16UTo16F(color.B), ColorComponentUtil.Convert16UTo16F(color.A));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64Half(ColorRgb24 color)
        => new(ColorComponentUtil.Convert8UTo16F(color.R), ColorComponentUtil.Convert8UTo16F(color.G), ColorComponentUtil.Convert8UTo16F(color.B), Half.One);

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64Half(ColorRgb48 color)
        => new(ColorComponentUtil.Convert16UTo16F(color.R), ColorComponentUtil.Convert16UTo16F(color.G), ColorComponentUtil.Convert16UTo16F(color.B), Half.One);

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64Half(ColorPrgba128Float color)
        => new((Half)color.R, (Half)color.G, (Half)color.B, (Half)color.A);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly ColorRgba64Half ToUnpremultiplied()
    {
        // Zero alpha, positive or negative, returns all zeros instead of dividing by zero, and the
        // color channels are discarded.
        if (a == Half.Zero)
        {
            return default;
        }
        else
        {
            // The factor and products are computed in double, so only the final cast to Half
            // rounds. There is no clamping: r = 0.75 with a = 0.5 gives a factor of 2 and a red of
            // 1.5.
            double factor = 1 / (double)a;
            return new((Half)((double)r * factor), (Half)((double)g * factor), (Half)((double)b * factor), a);
        }
    }

    /// <summary>
    /// The invariant culture writes '.' as the decimal point. A culture using ',' would turn 0.5
    /// into "0,5" and break the comma-separated format.
    /// </summary>
    public override readonly string ToString()
    {
        return string.Create(
            CultureInfo.InvariantCulture,
            $"{R}, {G}, {B}, {A}");
    }

    /// <inheritdoc/>
    public static ColorPrgba64Half Parse(ReadOnlySpan<char> s)
    {
        // Any rejection, including empty or null text, throws FormatException with the input
        // quoted.
        if (!TryParse(s, out var result))
        {
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorPrgba64Half)}.");
        }

        return result;
    }

    /// <inheritdoc/>
    public static ColorPrgba64Half Parse(string s) => Parse(s.AsSpan());

    /// <inheritdoc/>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorPrgba64Half result)
    {
        // Empty input, including a null string passed through AsSpan, fails before tokenizing,
        // with result left all zero.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        // Tokens are read in R, G, B, A order, and the first token that does not parse as a Half
        // ends with failure.
        TokenizerHelper th = new(s, formatProvider: null);
        if (th.TryParseNextToken(null, out Half r))
        {
            if (th.TryParseNextToken(null, out Half g))
            {
                if (th.TryParseNextToken(null, out Half b))
                {
                    if (th.TryParseNextToken(null, out Half a))
                    {
                        // Values are stored as parsed, with no range check and no check that the
                        // color channels are at or below alpha.
                        result = new ColorPrgba64Half(r, g, b, a);
                        return true;
                    }
                }
            }
        }

        result = default;
        return false;
    }

    /// <inheritdoc/>
    public static bool TryParse(string? s, [MaybeNullWhen(false)] out ColorPrgba64Half result) => TryParse(s.AsSpan(), out result);

    /// <inheritdoc/>
    static ColorPrgba64Half ISpanParsable<ColorPrgba64Half>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    /// <inheritdoc/>
    static bool ISpanParsable<ColorPrgba64Half>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorPrgba64Half result) => TryParse(s, out result);

    /// <inheritdoc/>
    static bool IParsable<ColorPrgba64Half>.TryParse(string? s, IFormatProvider? provider, out ColorPrgba64Half result) => TryParse(s, out result);

    /// <inheritdoc/>
    static ColorPrgba64Half IParsable<ColorPrgba64Half>.Parse(string s, IFormatProvider? provider) => Parse(s);

    /// <inheritdoc/>
    readonly int IPixelInfo.BitsPerPixel => 64;

    /// <inheritdoc/>
    readonly int INaturalPixelInfo.BytesPerPixel => 8;

    /// <inheritdoc/>
    readonly int IPixelInfo.ChannelCount => 4;

    /// <inheritdoc/>
    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Prgba64Half;

    /// <inheritdoc/>
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;

    /// <inheritdoc/>
    readonly bool IPixelInfo.SupportsTransparency => true;

    /// <inheritdoc/>
    readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Prgba;

    /// <inheritdoc/>
    readonly void IInternalImpl.InternalImplementationOnly() { }
}
