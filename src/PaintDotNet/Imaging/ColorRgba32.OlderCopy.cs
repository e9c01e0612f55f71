using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an RGBA color with 8-bit components.
/// </summary>
[Serializable]
public struct ColorRgba32
    : INaturalPixelInfo<ColorRgba32>,
      IEquatable<ColorRgba32>
{
    /// <summary>
    /// Declaration order fixes the memory layout that Rgba, FromUInt32 and GetHashCode reinterpret,
    /// so reordering these fields changes every packed value.
    /// </summary>
    internal byte r;
    internal byte g;
    internal byte b;
    internal byte a;

    /// <summary>
    /// Gets or sets the red component value.
    /// </summary>
    public byte R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.r;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.r = value;
    }

    /// <summary>
    /// Gets or sets the green component value.
    /// </summary>
    public byte G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.g;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.g = value;
    }

    /// <summary>
    /// Gets or sets the blue component value.
    /// </summary>
    public byte B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.b;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.b = value;
    }

    /// <summary>
    /// Gets or sets the alpha component value.
    /// </summary>
    public byte A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.a;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.a = value;
    }

    /// <summary>
    /// Gets or sets the packed 32-bit integer value.
    /// </summary>
    public uint Rgba
    {
        // Reinterprets the four channel bytes as one uint without packing arithmetic. This relies
        // on the struct being exactly four bytes with no padding. On a little-endian machine R
        // lands in the low byte and A in the high byte.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Unsafe.As<ColorRgba32, uint>(ref this);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => Unsafe.As<ColorRgba32, uint>(ref this) = value;
    }

    /// <summary>
    /// Explicitly converts a <see cref="ColorBgra32"/> value to a <see cref="ColorRgba32"/> value.
    /// </summary>
    /// <param name="color">The <see cref="ColorBgra32"/> value to convert.</param>
    /// <returns>The converted <see cref="ColorRgba32"/> value.</returns>
    public static explicit operator ColorRgba32(ColorBgra32 color)
    {
        // Channels are copied by name rather than reinterpreted, because the BGRA memory order
        // would otherwise swap red and blue.
        return ColorRgba32.FromRgba(color.R, color.G, color.B, color.A);
    }

    /// <summary>
    /// Explicitly converts a <see cref="ColorRgba64"/> value to a <see cref="ColorRgba32"/> value.
    /// </summary>
    /// <param name="color">The <see cref="ColorRgba64"/> value to convert.</param>
    /// <returns>The converted <see cref="ColorRgba32"/> value.</returns>
    public static explicit operator ColorRgba32(ColorRgba64 color)
    {
        // Each channel is narrowed on its own; 65536 possible inputs share 256 outputs, so a round
        // trip through ColorRgba64 cannot restore every 16-bit value.
        return ColorRgba32.FromRgba(
            ColorComponentUtil.Convert16UTo8U(color.R),
            ColorComponentUtil.Convert16UTo8U(color.G),
            ColorComponentUtil.Convert16UTo8U(color.B),
            ColorComponentUtil.Convert16UTo8U(color.A));
    }

    /// <summary>
    /// Creates a new <see cref="ColorRgba32"/> instance from the given component values.
    /// </summary>
    /// <param name="r">The red component value.</param>
    /// <param name="g">The green component value.</param>
    /// <param name="b">The blue component value.</param>
    /// <param name="a">The alpha component value.</param>
    /// <returns>A new <see cref="ColorRgba32"/> instance.</returns>
    public static ColorRgba32 FromRgba(byte r, byte g, byte b, byte a)
    {
        return new ColorRgba32
        {
            r = r,
            g = g,
            b = b,
            a = a
        };
    }

    /// <summary>
    /// Creates a new <see cref="ColorRgba32"/> instance from the given packed integer value.
    /// </summary>
    /// <param name="rgba">The packed integer value.</param>
    /// <returns>A new <see cref="ColorRgba32"/> instance.</returns>
    public static ColorRgba32 FromUInt32(uint rgba)
    {
        // The argument's bytes become the channels in memory order, so the channel each bit lands
        // in follows machine byte order.
        return Unsafe.As<uint, ColorRgba32>(ref rgba);
    }

    /// <summary>
    /// Converts this color to a premultiplied pixel format.
    /// </summary>
    /// <returns>The converted <see cref="ColorPrgba32"/> pixel.</returns>
    public ColorPrgba32 ToPremultiplied()
    {
        // Alpha is copied unchanged; only the three color channels are scaled by it.
        return ColorPrgba32.FromRgba(
            ByteUtil.FastScale(this.R, this.A),
            ByteUtil.FastScale(this.G, this.A),
            ByteUtil.FastScale(this.B, this.A),
            this.A);
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba32"/> by rounding each component up to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba32"/>, rounding each component up to an integer.</returns>
    public static ColorRgba32 Ceiling(ColorRgba128Float color)
    {
        // Clamping before the cast keeps inputs outside 0..1 at 0 or 255 instead of an unspecified
        // out-of-range cast. For example, 0.5 * 255 = 127.5 gives 128.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Ceiling(color.R * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Ceiling(color.G * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Ceiling(color.B * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Ceiling(color.A * 255f), byte.MinValue, byte.MaxValue));
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba32"/> by rounding each component down to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba32"/>, rounding each component down to an integer.</returns>
    public static ColorRgba32 Floor(ColorRgba128Float color)
    {
        // For example, 0.5 * 255 = 127.5 gives 127.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Floor(color.R * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Floor(color.G * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Floor(color.B * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Floor(color.A * 255f), byte.MinValue, byte.MaxValue));
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba32"/> by rounding each component to the nearest integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <param name="mode">The rounding mode.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba32"/>, rounding each component to the nearest integer.</returns>
    /// <remarks>
    /// This uses <see cref="MathF.Round(float,MidpointRounding)"/>.
    /// </remarks>
    public static ColorRgba32 Round(ColorRgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // By default a midpoint goes away from zero, so 127.5 gives 128. With ToEven, 126.5 gives
        // 126 instead of 127.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Round(color.R * 255f, mode), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Round(color.G * 255f, mode), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Round(color.B * 255f, mode), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Round(color.A * 255f, mode), byte.MinValue, byte.MaxValue));
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba32"/> by rounding each component towards zero.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba32"/>, rounding each component towards zero.</returns>
    public static ColorRgba32 Truncate(ColorRgba128Float color)
    {
        // Negative products clamp to 0 either way, so for finite inputs this yields the same bytes
        // as Floor.
        return ColorRgba32.FromRgba(
            (byte)Math.Clamp(MathF.Truncate(color.R * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Truncate(color.G * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Truncate(color.B * 255f), byte.MinValue, byte.MaxValue),
            (byte)Math.Clamp(MathF.Truncate(color.A * 255f), byte.MinValue, byte.MaxValue));
    }

    /// <inheritdoc/>
    public bool Equals(ColorRgba32 other)
    {
        // One 32-bit comparison covers all four channels. Colors with equal RGB but different
        // alpha are unequal, even when both are fully transparent.
        return this.Rgba == other.Rgba;
    }

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <inheritdoc/>
    public static bool operator ==(ColorRgba32 a, ColorRgba32 b)
    {
        return a.Equals(b);
    }

    /// <inheritdoc/>
    public static bool operator !=(ColorRgba32 a, ColorRgba32 b)
    {
        // Defined through == so the two operators can never disagree.
        return !(a == b);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // The hash is the packed bits read as a signed int. Equal packed values therefore always
        // hash alike, and distinct colors never collide.
        return Unsafe.As<ColorRgba32, int>(ref this);
    }

    /// <summary>
    /// Must stay equal to the four one-byte fields that the packed reinterpretation assumes.
    /// </summary>
    int INaturalPixelInfo.BytesPerPixel => 4;

    int IPixelInfo.BitsPerPixel => 32;

    PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgba32;
}
