using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an RGBA color with 16-bit components.
/// </summary>
/// <remarks>
/// This is a higher bit-depth version of <see cref="ColorRgba32"/>.
/// </remarks>
[Serializable]
public struct ColorRgba64
    : INaturalPixelInfo<ColorRgba64>,
      IEquatable<ColorRgba64>
{
    /// <summary>
    /// Declaration order fixes the layout read by Rgba, FromUInt64 and GetHashCode, so reordering
    /// these fields changes every packed value.
    /// </summary>
    internal ushort r;
    internal ushort g;
    internal ushort b;
    internal ushort a;

    /// <summary>
    /// Gets or sets the red component value.
    /// </summary>
    public ushort R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.r;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.r = value;
    }

    /// <summary>
    /// Gets or sets the green component value.
    /// </summary>
    public ushort G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.g;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.g = value;
    }

    /// <summary>
    /// Gets or sets the blue component value.
    /// </summary>
    public ushort B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.b;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.b = value;
    }

    /// <summary>
    /// Gets or sets the alpha component value.
    /// </summary>
    public ushort A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.a;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.a = value;
    }

    /// <summary>
    /// Gets or sets the packed 64-bit integer value.
    /// </summary>
    public ulong Rgba
    {
        // Reinterprets all eight bytes as one ulong, which requires no padding between the four
        // ushort fields. On a little-endian machine R occupies the low 16 bits.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Unsafe.As<ColorRgba64, ulong>(ref this);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => Unsafe.As<ColorRgba64, ulong>(ref this) = value;
    }

    /// <summary>
    /// Explicitly converts a <see cref="ColorBgra64"/> value to a <see cref="ColorRgba64"/> value.
    /// </summary>
    /// <param name="color">The <see cref="ColorBgra64"/> value to convert.</param>
    /// <returns>The converted <see cref="ColorRgba64"/> value.</returns>
    public static explicit operator ColorRgba64(ColorBgra64 color)
    {
        // Copied by name, because reinterpreting the BGRA layout would swap red and blue.
        return ColorRgba64.FromRgba(color.R, color.G, color.B, color.A);
    }

    /// <summary>
    /// Implicitly converts a <see cref="ColorRgba32"/> value to a <see cref="ColorRgba64"/> value.
    /// </summary>
    /// <param name="color">The <see cref="ColorRgba32"/> value to convert.</param>
    /// <returns>The converted <see cref="ColorRgba64"/> value.</returns>
    public static implicit operator ColorRgba64(ColorRgba32 color)
    {
        // Implicit because widening never has to drop information, unlike the explicit narrowing
        // back to ColorRgba32.
        return ColorRgba64.FromRgba(
            ColorComponentUtil.Convert8UTo16U(color.R),
            ColorComponentUtil.Convert8UTo16U(color.G),
            ColorComponentUtil.Convert8UTo16U(color.B),
            ColorComponentUtil.Convert8UTo16U(color.A));
    }

    /// <summary>
    /// Creates a new <see cref="ColorRgba64"/> instance from the given component values.
    /// </summary>
    /// <param name="r">The red component value.</param>
    /// <param name="g">The green component value.</param>
    /// <param name="b">The blue component value.</param>
    /// <param name="a">The alpha component value.</param>
    /// <returns>A new <see cref="ColorRgba64"/> instance.</returns>
    public static ColorRgba64 FromRgba(ushort r, ushort g, ushort b, ushort a)
    {
        return new ColorRgba64
        {
            r = r,
            g = g,
            b = b,
            a = a
        };
    }

    /// <summary>
    /// Creates a new <see cref="ColorRgba64"/> instance from the given packed integer value.
    /// </summary>
    /// <param name="rgba">The packed integer value.</param>
    /// <returns>A new <see cref="ColorRgba64"/> instance.</returns>
    public static ColorRgba64 FromUInt64(ulong rgba)
    {
        // The 16-bit channels take the argument's bits in memory order, so the result depends on
        // machine byte order.
        return Unsafe.As<ulong, ColorRgba64>(ref rgba);
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba64"/> by rounding each component up to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba64"/>, rounding each component up to an integer.</returns>
    public static ColorRgba64 Ceiling(ColorRgba128Float color)
    {
        // Clamping keeps inputs outside 0..1 at 0 or 65535 instead of an unspecified out-of-range
        // cast. For example, 0.5 * 65535 = 32767.5 gives 32768.
        return ColorRgba64.FromRgba(
            (ushort)Math.Clamp(MathF.Ceiling(color.R * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Ceiling(color.G * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Ceiling(color.B * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Ceiling(color.A * 65535f), ushort.MinValue, ushort.MaxValue));
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba64"/> by rounding each component down to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba64"/>, rounding each component down to an integer.</returns>
    public static ColorRgba64 Floor(ColorRgba128Float color)
    {
        // For example, 0.5 * 65535 = 32767.5 gives 32767.
        return ColorRgba64.FromRgba(
            (ushort)Math.Clamp(MathF.Floor(color.R * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Floor(color.G * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Floor(color.B * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Floor(color.A * 65535f), ushort.MinValue, ushort.MaxValue));
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba64"/> by rounding each component to the nearest integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <param name="mode">The rounding mode.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba64"/>, rounding each component to the nearest integer.</returns>
    /// <remarks>
    /// This uses <see cref="MathF.Round(float,MidpointRounding)"/>.
    /// </remarks>
    public static ColorRgba64 Round(ColorRgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // By default 32767.5 gives 32768. Under ToEven, 32766.5 gives 32766 rather than 32767.
        return ColorRgba64.FromRgba(
            (ushort)Math.Clamp(MathF.Round(color.R * 65535f, mode), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Round(color.G * 65535f, mode), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Round(color.B * 65535f, mode), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Round(color.A * 65535f, mode), ushort.MinValue, ushort.MaxValue));
    }

    /// <summary>
    /// Converts the given color to a <see cref="ColorRgba64"/> by rounding each component towards zero.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns><paramref name="color"/> converted to a <see cref="ColorRgba64"/>, rounding each component towards zero.</returns>
    public static ColorRgba64 Truncate(ColorRgba128Float color)
    {
        // Negative products clamp to 0 as with Floor, so for finite inputs the two methods agree.
        return ColorRgba64.FromRgba(
            (ushort)Math.Clamp(MathF.Truncate(color.R * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Truncate(color.G * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Truncate(color.B * 65535f), ushort.MinValue, ushort.MaxValue),
            (ushort)Math.Clamp(MathF.Truncate(color.A * 65535f), ushort.MinValue, ushort.MaxValue));
    }

    /// <inheritdoc/>
    public bool Equals(ColorRgba64 other)
    {
        // A single 64-bit comparison covers all channels, alpha included.
        return this.Rgba == other.Rgba;
    }

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <inheritdoc/>
    public static bool operator ==(ColorRgba64 a, ColorRgba64 b)
    {
        return a.Equals(b);
    }

    /// <inheritdoc/>
    public static bool operator !=(ColorRgba64 a, ColorRgba64 b)
    {
        return !(a == b);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Eight bytes cannot be reinterpreted as an int, so ulong hashing combines both 32-bit
        // halves. This lets every channel influence the hash.
        return this.Rgba.GetHashCode();
    }

    /// <summary>
    /// Must stay equal to the four two-byte fields that the packed reinterpretation assumes.
    /// </summary>
    int INaturalPixelInfo.BytesPerPixel => 8;

    int IPixelInfo.BitsPerPixel => 64;

    PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgba64;
}
