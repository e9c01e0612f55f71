using CommunityToolkit.HighPerformance;

using PaintDotNet.Markup;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a 64-bit color with four 16-bit channels in premultiplied BGRA order.
/// </summary>
[Serializable]
public struct ColorPbgra64
    : INaturalPixelInfo<ColorPbgra64>,
#pragma warning disable CS0612 // Type or member is obsolete
      IEquatable<ColorPbgra64>,
      IRgbaPixelInfo<ColorPbgra64>,
      ISpanParsable<ColorPbgra64>
#pragma warning restore CS0612 // Type or member is obsolete
{
    /// <summary>
    /// This is the only field, so the struct is exactly 8 bytes. FromUInt64's bit cast and the
    /// indexer's span cast both depend on that. Adding a field would break them.
    /// </summary>
    private ulong bgra;

    /// <summary>
    /// Gets or sets the blue channel component.
    /// </summary>
    public ushort B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent0(bgra);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent0(bgra, value);
    }

    /// <summary>
    /// Gets or sets the green channel component.
    /// </summary>
    public ushort G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent1(bgra);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent1(bgra, value);
    }

    /// <summary>
    /// Gets or sets the red channel component.
    /// </summary>
    public ushort R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent2(bgra);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent2(bgra, value);
    }

    /// <summary>
    /// Gets or sets the alpha channel component.
    /// </summary>
    public ushort A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => ColorComponentUtil.GetComponent3(bgra);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = ColorComponentUtil.SetComponent3(bgra, value);
    }

    /// <summary>
    /// Gets or sets the four 16-bit components of this color, stored as unsigned integers.
    /// </summary>
    /// <remarks>
    /// This property provides a representation of the color that is useful for high-performance
    /// algorithms that operate on the whole color in one go.
    /// </remarks>
    public ulong Bgra
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => bgra;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => bgra = value;
    }

    /// <summary>
    /// Gets or sets the unsigned integer channel value at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the channel to get or set.</param>
    /// <returns>The unsigned integer value of the channel at the specified index.</returns>
    public ushort this[int index]
    {
        // The four channel slots are 16-bit positions in memory within the single ulong, so the
        // index follows memory order, not property order. An index outside 0..3 throws
        // IndexOutOfRangeException from the span.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorPbgra64, ushort>()[index];
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorPbgra64, ushort>()[index] = value;
    }

    /// <inheritdoc cref='ColorPbgra64.Bgra'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ColorPbgra64(ulong bgra) => FromUInt64(bgra);

    /// <inheritdoc cref='ColorPbgra64.Bgra'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator ulong(ColorPbgra64 color) => color.Bgra;

    /// <summary>
    /// Converts a <see cref="ColorGray8"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorGray8"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorGray8 color)
    {
        var component = ColorComponentUtil.Convert8UTo16U(color.Intensity);
        // The result is opaque, so premultiplying changes nothing and the widened intensity goes
        // straight into all three color channels.
        return new(component, component, component, ushort.MaxValue);
    }

    /// <summary>
    /// Converts a <see cref="ColorGray16"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorGray16"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorGray16 color)
    {
        // The intensity is already 16-bit and alpha is at its maximum, so no scaling or
        // premultiplication is needed.
        return new(color.Intensity, color.Intensity, color.Intensity, ushort.MaxValue);
    }

    /// <summary>
    /// Converts a <see cref="ColorBgr24"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorBgr24"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorBgr24 color)
    {
        // Each 8-bit channel is widened on its own. Full alpha means the channels need no
        // premultiplication.
        return FromBgra(
            ColorComponentUtil.Convert8UTo16U(color.B),
            ColorComponentUtil.Convert8UTo16U(color.G),
            ColorComponentUtil.Convert8UTo16U(color.R),
            ushort.MaxValue);
    }

    /// <summary>
    /// Converts a <see cref="ColorBgr48"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorBgr48"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorBgr48 color)
    {
        // Setting the top 16 bits to all ones makes the color fully opaque. With alpha at its
        // maximum, straight and premultiplied values are the same, so the color bits are copied
        // without scaling.
        return FromUInt64(color.Bgr | 0xffff000000000000ul);
    }

    /// <summary>
    /// Converts a <see cref="ColorPbgra32"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorPbgra32"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorPbgra32 color)
    {
        // All four channels, alpha included, go through the same widening. This keeps the source's
        // premultiplied relationship instead of premultiplying again.
        return FromBgra(
            ColorComponentUtil.Convert8UTo16U(color.B),
            ColorComponentUtil.Convert8UTo16U(color.G),
            ColorComponentUtil.Convert8UTo16U(color.R),
            ColorComponentUtil.Convert8UTo16U(color.A));
    }

    /// <summary>
    /// Converts a <see cref="ColorPrgba32"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorPrgba32"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorPrgba32 color) => (ColorPbgra32)color;

    /// <summary>
    /// Converts a <see cref="ColorPrgba64"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorPrgba64"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorPrgba64 color)
    {
        // This reorders RGBA to BGRA. Both sides are premultiplied, so the channel values move
        // unchanged.
        return FromUInt64(ColorComponentUtil.XyzwToZyxw(color.Rgba));
    }

    /// <summary>
    /// Converts a <see cref="ColorRgb24"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorRgb24"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorRgb24 color) => (ColorPbgra64)(ColorBgr24)color;

    /// <summary>
    /// Converts a <see cref="ColorRgb48"/> to a <see cref="ColorPbgra64"/>.
    /// </summary>
    /// <param name="color">The <see cref="ColorRgb48"/> to convert.</param>
    /// <returns>A <see cref="ColorPbgra64"/> that matches the value of <paramref name="color"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ColorPbgra64(ColorRgb48 color) => (ColorPbgra64)(ColorBgr48)color;

    /// <inheritdoc cref='ColorPbgra64.Bgra'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorPbgra64(ushort b, ushort g, ushort r, ushort a)
    {
        // This uses the same packing as FromBgra, so both ways of building a color give identical
        // bits.
        bgra = ColorComponentUtil.XyzwToUInt64(b, g, r, a);
    }

    /// <inheritdoc cref='ColorPbgra64.Bgra'/>
    /// <param name="bgra">
    /// A 64-bit unsigned integer representing the color.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorPbgra64(ulong bgra)
    {
        this.bgra = bgra;
    }

    /// <summary>
    /// Constructs a new <see cref="ColorPbgra64"/> from component values.
    /// </summary>
    /// <param name="b">The blue component value.</param>
    /// <param name="g">The green component value.</param>
    /// <param name="r">The red component value.</param>
    /// <param name="a">The alpha (opacity) component value.</param>
    /// <returns>A new <see cref="ColorPbgra64"/> from component values.</returns>
    /// <remarks>This is already premultiplied.</remarks>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPbgra64 FromBgra(ushort b, ushort g, ushort r, ushort a)
    {
        // Skipping zero-initialization is valid because the next line assigns the only field. Any
        // new field would be left holding garbage.
        Unsafe.SkipInit(out ColorPbgra64 color);
        color.bgra = ColorComponentUtil.XyzwToUInt64(b, g, r, a);
        return color;
    }

    /// <inheritdoc cref='ColorPbgra64.Bgra'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPbgra64 FromUInt64(ulong bgra)
    {
        // Unsafe.BitCast throws when the two sizes differ. It works here only because the struct
        // holds nothing but one ulong.
        return Unsafe.BitCast<ulong, ColorPbgra64>(bgra);
    }

    /// <summary>
    /// Converts this premultiplied color to a straight-alpha <see cref="ColorBgra64"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="ColorBgra64"/> with the color channels divided by alpha and rounded
    /// to the nearest 16-bit value.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly ColorBgra64 ToUnpremultiplied()
    {
        // Dividing by alpha happens in float, and the result is then rounded to 16-bit. Behavior
        // at zero alpha is decided by the float type's conversion.
        return ColorBgra64.Round(((ColorPrgba128Float)this).ToUnpremultiplied());
    }

    /// <summary>
    /// Converts a premultiplied float color to a <see cref="ColorPbgra64"/>,
    /// rounding each channel up.
    /// </summary>
    /// <param name="color">The <see cref="ColorPrgba128Float"/> to convert.</param>
    /// <returns>The corresponding <see cref="ColorPbgra64"/>, rounded up.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPbgra64 Ceiling(ColorPrgba128Float color)
    {
        // Multiplying by 65535 maps 1.0 to 65535. The clamp runs before the ushort cast, so
        // negative or above-one floats become 0 or 65535 instead of wrapping. For example, 0.5
        // gives 32767.5, which rounds up to 32768, and a tiny 0.000001 gives about 0.066, which
        // rounds up to 1.
        return FromBgra(
            (ushort)Math.Clamp(MathF.Ceiling(color.B * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Ceiling(color.G * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Ceiling(color.R * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Ceiling(color.A * ushort.MaxValue), 0, ushort.MaxValue));
    }

    /// <summary>
    /// Converts a float color to a <see cref="ColorPbgra64"/>, rounding each channel down.
    /// </summary>
    /// <param name="color">The <see cref="ColorPrgba128Float"/> to convert.</param>
    /// <returns>The corresponding <see cref="ColorPbgra64"/>, rounded down.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPbgra64 Floor(ColorPrgba128Float color)
    {
        // 0.5 gives 32767.5, which rounds down to 32767. Negative inputs floor below zero and then
        // clamp to 0.
        return FromBgra(
            (ushort)Math.Clamp(MathF.Floor(color.B * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Floor(color.G * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Floor(color.R * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Floor(color.A * ushort.MaxValue), 0, ushort.MaxValue));
    }

    /// <summary>
    /// Converts a float color to a <see cref="ColorPbgra64"/>, rounding each channel to the nearest value.
    /// </summary>
    /// <param name="color">The <see cref="ColorPrgba128Float"/> to convert.</param>
    /// <returns>The corresponding <see cref="ColorPbgra64"/>, rounded to the nearest value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPbgra64 Round(ColorPrgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // Each channel is rounded on its own by the same monotonic function. If a float color has
        // every channel no greater than alpha, the result keeps that premultiplied rule. For
        // example, 0.5 × 65535 = 32767.5 rounds to 32768 away from zero, and also to 32768 with
        // ToEven, because 32768 is even.
        return FromBgra(
            (ushort)Math.Clamp(MathF.Round(color.B * ushort.MaxValue, mode), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Round(color.G * ushort.MaxValue, mode), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Round(color.R * ushort.MaxValue, mode), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Round(color.A * ushort.MaxValue, mode), 0, ushort.MaxValue));
    }

    /// <summary>
    /// Converts a float color to a <see cref="ColorPbgra64"/>, truncating each channel.
    /// </summary>
    /// <param name="color">The <see cref="ColorPrgba128Float"/> to convert.</param>
    /// <returns>The corresponding <see cref="ColorPbgra64"/>, truncated.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPbgra64 Truncate(ColorPrgba128Float color)
    {
        // Truncation and floor differ only below zero, and the clamp sends both of those results
        // to 0. So this always gives the same result as Floor. For example, 32767.5 becomes 32767.
        return FromBgra(
            (ushort)Math.Clamp(MathF.Truncate(color.B * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Truncate(color.G * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Truncate(color.R * ushort.MaxValue), 0, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Truncate(color.A * ushort.MaxValue), 0, ushort.MaxValue));
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorPbgra64 other) => this == other;

    /// <summary>Determines whether the specified object is equal to the current object.</summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// true if the specified object is equal to the current object; otherwise, false.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc cref='ColorPbgra64.Bgra'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorPbgra64 a, ColorPbgra64 b) => a.bgra == b.bgra;

    /// <inheritdoc cref='ColorPbgra64.Bgra'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorPbgra64 a, ColorPbgra64 b) => !(a == b);

    /// <summary>
    /// Computes the hash code for the object.
    /// </summary>
    /// <returns>The hash code for the object instance.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => bgra.GetHashCode();

    /// <summary>
    /// Converts the value of this instance to a <see cref="string"/>.
    /// </summary>
    /// <returns>The resulting <see cref="string"/>.</returns>
    public override readonly string ToString() => string.Create(
        CultureInfo.InvariantCulture,
        $"{B}, {G}, {R}, {A}");

    /// <summary>
    /// Converts the specified span representation of a <see cref="ColorPbgra64"/> to its equivalent
    /// <see cref="ColorPbgra64"/> representation.
    /// </summary>
    /// <param name="s">The character span representing the <see cref="ColorPbgra64"/> to convert.</param>
    /// <returns>The equivalent <see cref="ColorPbgra64"/> representation.</returns>
    /// <exception cref="FormatException"><paramref name="s"/> is not a valid value for <see cref="ColorPbgra64"/>.</exception>
    public static ColorPbgra64 Parse(ReadOnlySpan<char> s)
    {
        if (!TryParse(s, out var result))
        {
            // The input text is copied into the message so the rejected value can be seen in the
            // exception.
            throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorPbgra64)}.");
        }

        return result;
    }

    /// <summary>
    /// Converts the specified string representation of a <see cref="ColorPbgra64"/> to its equivalent
    /// <see cref="ColorPbgra64"/> representation.
    /// </summary>
    /// <param name="s">The string representing the <see cref="ColorPbgra64"/> to convert.</param>
    /// <returns>The equivalent <see cref="ColorPbgra64"/> representation.</returns>
    /// <exception cref="FormatException"><paramref name="s"/> is not a valid value for <see cref="ColorPbgra64"/>.</exception>
    public static ColorPbgra64 Parse(string s)
    {
        // Unlike TryParse, a null string reaches the span overload as empty, fails to parse, and
        // throws FormatException.
        return Parse(s.AsSpan());
    }

    /// <summary>
    /// Tries to parse the specified string representation of a <see cref="ColorPbgra64"/> to its
    /// <see cref="ColorPbgra64"/> equivalent and returns a value that indicates whether the conversion
    /// succeeded.
    /// </summary>
    /// <param name="s">The character span representing the <see cref="ColorPbgra64"/> to convert.</param>
    /// <param name="result">
    /// The parsed <see cref="ColorPbgra64"/> value corresponding to the content of <paramref name="s"/>.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="s"/> was converted successfully; otherwise, <see langword="false"/>.
    /// </returns>
    public static bool TryParse(
        ReadOnlySpan<char> s,
        [MaybeNullWhen(false)] out ColorPbgra64 result)
    {
        // Empty input fails here before a tokenizer is built. Null strings also end up here,
        // because AsSpan on a null string gives an empty span.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        // No format provider is passed, so parsing never depends on a caller's culture.
        var tokenizer = new TokenizerHelper(s, default(IFormatProvider));

        // The tokens are read in the order B, G, R, A, matching ToString. The && operator stops at
        // the first token that fails, and the result is then set to default.
        if (tokenizer.TryParseNextToken(default(IFormatProvider), out ushort b) &&
            tokenizer.TryParseNextToken(default(IFormatProvider), out ushort g) &&
            tokenizer.TryParseNextToken(default(IFormatProvider), out ushort r) &&
            tokenizer.TryParseNextToken(default(IFormatProvider), out ushort a))
        {
            result = FromBgra(b, g, r, a);
            return true;
        }

        result = default;
        return false;
    }

    /// <summary>
    /// Tries to parse the specified string representation of a <see cref="ColorPbgra64"/> to its
    /// <see cref="ColorPbgra64"/> equivalent and returns a value that indicates whether the conversion
    /// succeeded.
    /// </summary>
    /// <param name="s">The string representing the <see cref="ColorPbgra64"/> to convert.</param>
    /// <param name="result">
    /// The parsed <see cref="ColorPbgra64"/> value corresponding to the content of <paramref name="s"/>.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="s"/> was converted successfully; otherwise, <see langword="false"/>.
    /// </returns>
    public static bool TryParse(
        [NotNullWhen(true)] string? s,
        [MaybeNullWhen(false)] out ColorPbgra64 result)
    {
        // A null string is valid input here. It becomes an empty span and returns false instead of
        // throwing.
        return TryParse(s.AsSpan(), out result);
    }

    /// <summary>
    /// These constants must match the layout of four 16-bit unsigned channels held in one 8-byte
    /// field.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 64;

    readonly int INaturalPixelInfo.BytesPerPixel => 8;

    readonly int IPixelInfo.ChannelCount => 4;

    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Pbgra64;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    readonly bool IPixelInfo.SupportsTransparency => true;

    /// <summary>
    /// Premultiplied BGRA here must agree with the channel order the B, G, R and A properties use.
    /// </summary>
    readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Pbgra;

    /// <summary>
    /// The provider argument is ignored. Every parse path uses the same culture-free rules as
    /// Parse.
    /// </summary>
    static ColorPbgra64 ISpanParsable<ColorPbgra64>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorPbgra64>.TryParse(
        ReadOnlySpan<char> s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out ColorPbgra64 result) => TryParse(s, out result);

    static bool IParsable<ColorPbgra64>.TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out ColorPbgra64 result) => TryParse(s, out result);

    static ColorPbgra64 IParsable<ColorPbgra64>.Parse(string s, IFormatProvider? provider) => Parse(s);

    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
