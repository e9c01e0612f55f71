using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using PaintDotNet.Numerics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a premultiplied-alpha RGBA color with 16 bits per channel.
/// </summary>
[Serializable]
public struct ColorPrgba64
    : IRgbaPixelInfo<ColorPrgba64>,
      ISpanParsable<ColorPrgba64>
{
    /// <summary>
    /// The four 16-bit channels share this single packed field. Equality and hashing both use it
    /// whole, so they always agree.
    /// </summary>
    private ulong rgba;

    /// <summary>
    /// Gets or sets the red component.
    /// </summary>
    public ushort R
    {
        // R is packed component 0 and A (at 68) is component 3; the constructor and FromRgba pack
        // in the same r, g, b, a order.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent0(rgba);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent0(rgba, value);
    }

    /// <summary>
    /// Gets or sets the green component.
    /// </summary>
    public ushort G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent1(rgba);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent1(rgba, value);
    }

    /// <summary>
    /// Gets or sets the blue component.
    /// </summary>
    public ushort B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent2(rgba);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent2(rgba, value);
    }

    /// <summary>
    /// Gets or sets the alpha component.
    /// </summary>
    public ushort A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent3(rgba);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = ColorComponentUtil.SetComponent3(rgba, value);
    }

    /// <summary>
    /// Reading or writing the packed bits replaces all four channels at once, with no check that
    /// each color channel stays at or below alpha.
    /// </summary>
    public ulong Rgba
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => rgba;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => rgba = value;
    }

    /// <summary>
    /// Gets or sets a component of the color.
    /// </summary>
    /// <param name="index">The zero-based channel index (0=R, 1=G, 2=B, 3=A).</param>
    public ushort this[int index]
    {
        // Reads the struct's own memory as four ushorts, so indices 0 to 3 match R, G, B, A only
        // while rgba is the sole field and component 0 occupies its first two bytes. Any other
        // index throws IndexOutOfRangeException from the span indexer.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorPrgba64, ushort>()[index];
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorPrgba64, ushort>()[index] = value;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="ColorPrgba64"/> structure using the given 64 bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPrgba64(ulong rgba) => FromUInt64(rgba);

    /// <summary>
    /// Converts the given <see cref="ColorPrgba64"/> into its packed representation.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ulong(ColorPrgba64 color) => color.Rgba;

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorGray8 color)
    {
        // Alpha is fully opaque here, so the premultiplied channels equal the straight ones and
        // need no scaling by alpha.
        ushort eightBitChannelAs16bits = ColorComponentUtil.Convert8UTo16U(color.Intensity);
        return new(eightBitChannelAs16bits, eightBitChannelAs16bits, eightBitChannelAs16bits, 0xffff);
    }

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorGray16 color) => new(color.Intensity, color.Intensity, color.Intensity, 0xffff);

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorBgr24 color)
        => new(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B), 0xffff);

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorBgr48 color) => FromUInt64(ColorComponentUtil.XyzwToZyxw(color.Bgr | 0xffffUL << 48));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorPbgra32 color)
        => FromRgba(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B), ColorComponentUtil.Convert8UTo16U(color.A));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorPbgra64 color) => FromUInt64(ColorComponentUtil.XyzwToZyxw(color.Bgra));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorPrgba32 color)
        => FromRgba(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B), ColorComponentUtil.Convert8UTo16U(color.A));

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorRgb24 color)
        => new(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B), 0xffff);

    /// <summary>Converts the pixel format into the current color format.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPrgba64(ColorRgb48 color) => FromUInt64(color.Rgb | 0xffffUL << 48);

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorPrgba64"/> struct.
    /// </summary>
    /// <param name="r">The red component of the color.</param>
    /// <param name="g">The green component of the color.</param>
    /// <param name="b">The blue component of the color.</param>
    /// <param name="a">The alpha component of the color.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorPrgba64(ushort r, ushort g, ushort b, ushort a) => rgba = ColorComponentUtil.XyzwToUInt64(r, g, b, a);

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorPrgba64"/> struct.
    /// </summary>
    /// <param name="rgba">The <b>premultiplied</b> color bits.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorPrgba64(ulong rgba) => this.rgba = rgba;

    /// <summary>
    /// Creates a new instance of the <see cref="ColorPrgba64"/> structure.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPrgba64 FromRgba(ushort r, ushort g, ushort b, ushort a)
    {
        // Skipping zero-initialization is only sound because rgba, the only field, is written
        // before return; a new field would be returned uninitialized.
        Unsafe.SkipInit(out ColorPrgba64 result);
        result.rgba = ColorComponentUtil.XyzwToUInt64(r, g, b, a);
        return result;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="ColorPrgba64"/> structure using the given 64 bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPrgba64 FromUInt64(ulong rgba)
    {
        // As in FromRgba, rgba must stay the only field for SkipInit to leave nothing unwritten.
        Unsafe.SkipInit(out ColorPrgba64 result);
        result.rgba = rgba;
        return result;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly ColorRgba64 ToUnpremultiplied()
    {
        // Unpremultiplies in float precision and then rounds back with Round's default
        // AwayFromZero mode. How zero alpha is handled is left to the float conversion.
        return ColorRgba64.Round(((ColorPrgba128Float)this).ToUnpremultiplied());
    }

    /// <inheritdoc cref="ColorPrgba128Float.Ceiling"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPrgba64 Ceiling(ColorPrgba128Float color)
    {
        // Each channel maps 0..1 onto 0..65535. Clamping before the cast keeps out-of-range
        // products defined: 0.5 gives 32767.5 and rounds up to 32768; -0.1 clamps to 0; 1.5 gives
        // 98302.5 and clamps to 65535.
        return FromRgba(
            (ushort)float.Clamp(float.Ceiling(color.R * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Ceiling(color.G * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Ceiling(color.B * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Ceiling(color.A * ushort.MaxValue), 0, ushort.MaxValue));
    }

    /// <inheritdoc cref="ColorPrgba128Float.Floor"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPrgba64 Floor(ColorPrgba128Float color)
    {
        // 0.5 gives 32767.5, which floors to 32767. Negative products floor below zero and clamp
        // to 0.
        return FromRgba(
            (ushort)float.Clamp(float.Floor(color.R * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Floor(color.G * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Floor(color.B * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Floor(color.A * ushort.MaxValue), 0, ushort.MaxValue));
    }

    /// <inheritdoc cref="ColorPrgba128Float.Round(ColorPrgba128Float, MidpointRounding)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPrgba64 Round(ColorPrgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // AwayFromZero sends an exact .5 upward, so a product of 2.5 becomes 3, while ToEven would
        // give 2. The clamp still bounds the result to 0..65535.
        return FromRgba(
            (ushort)float.Clamp(float.Round(color.R * ushort.MaxValue, mode), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Round(color.G * ushort.MaxValue, mode), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Round(color.B * ushort.MaxValue, mode), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Round(color.A * ushort.MaxValue, mode), 0, ushort.MaxValue));
    }

    /// <inheritdoc cref="ColorPrgba128Float.Truncate"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPrgba64 Truncate(ColorPrgba128Float color)
    {
        // Negatives truncate toward zero and positives match Floor, so after clamping this gives
        // the same result as Floor for every finite input.
        return FromRgba(
            (ushort)float.Clamp(float.Truncate(color.R * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Truncate(color.G * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Truncate(color.B * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)float.Clamp(float.Truncate(color.A * ushort.MaxValue), 0, ushort.MaxValue));
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorPrgba64 other) => this == other;

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Bitwise equality of all four channels: two fully transparent colors with different leftover
    /// RGB bits compare unequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorPrgba64 a, ColorPrgba64 b) => a.rgba == b.rgba;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorPrgba64 a, ColorPrgba64 b) => !(a == b);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => rgba.GetHashCode();

    /// <inheritdoc/>
    public override readonly string ToString()
    {
        // Writes the four integers as "R, G, B, A", for example "65535, 0, 0, 65535". The
        // invariant culture keeps the text independent of the current thread culture.
        return string.Create(
            CultureInfo.InvariantCulture,
            $"{R}, {G}, {B}, {A}");
    }

    /// <inheritdoc/>
    public static ColorPrgba64 Parse(ReadOnlySpan<char> s)
    {
        // Every rejection becomes a FormatException that quotes the input. A null string reaches
        // here as an empty span through AsSpan, so it also throws FormatException rather than
        // ArgumentNullException.
        if (!TryParse(s, out var result))
        {
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorPrgba64)}.");
        }

        return result;
    }

    /// <inheritdoc/>
    public static ColorPrgba64 Parse(string s) => Parse(s.AsSpan());

    /// <inheritdoc/>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorPrgba64 result)
    {
        // Empty input, including a null string passed through AsSpan, fails before tokenizing,
        // with result left all zero.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        // Tokens are read in R, G, B, A order. The first one that fails to parse as a ushort stops
        // the chain and falls through to the failure path.
        TokenizerHelper th = new(s, formatProvider: null);
        if (th.TryParseNextToken(null, out ushort r))
        {
            if (th.TryParseNextToken(null, out ushort g))
            {
                if (th.TryParseNextToken(null, out ushort b))
                {
                    if (th.TryParseNextToken(null, out ushort a))
                    {
                        // Values are stored as parsed; nothing checks that R, G and B are at or
                        // below A.
                        result = FromRgba(r, g, b, a);
                        return true;
                    }
                }
            }
        }

        result = default;
        return false;
    }

    /// <inheritdoc/>
    public static bool TryParse(string? s, [MaybeNullWhen(false)] out ColorPrgba64 result) => TryParse(s.AsSpan(), out result);

    /// <inheritdoc/>
    static ColorPrgba64 ISpanParsable<ColorPrgba64>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    /// <inheritdoc/>
    static bool ISpanParsable<ColorPrgba64>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorPrgba64 result) => TryParse(s, out result);

    /// <inheritdoc/>
    static bool IParsable<ColorPrgba64>.TryParse(string? s, IFormatProvider? provider, out ColorPrgba64 result) => TryParse(s, out result);

    /// <inheritdoc/>
    static ColorPrgba64 IParsable<ColorPrgba64>.Parse(string s, IFormatProvider? provider) => Parse(s);

    /// <inheritdoc/>
    readonly int IPixelInfo.BitsPerPixel => 64;

    /// <inheritdoc/>
    readonly int INaturalPixelInfo.BytesPerPixel => 8;

    /// <inheritdoc/>
    readonly int IPixelInfo.ChannelCount => 4;

    /// <inheritdoc/>
    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Prgba64;

    /// <inheritdoc/>
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    /// <inheritdoc/>
    readonly bool IPixelInfo.SupportsTransparency => true;

    /// <inheritdoc/>
    readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Prgba;

    /// <inheritdoc/>
    readonly void IInternalImpl.InternalImplementationOnly() { }
}
