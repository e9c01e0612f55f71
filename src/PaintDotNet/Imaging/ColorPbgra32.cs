using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// A premultiplied 32-bit color value that stores color components in B, G, R, A order.
/// Each component can have the range [0, 255].
/// </summary>
/// <remarks>
/// To represent a non-premultiplied color, use <see cref="ColorBgra32"/>.
/// <see cref="ColorPbgra32"/> is a value type that can be instantly
/// copied by the CLR, without necessarily performing any GC allocations.
/// </remarks>
[Serializable]
public partial struct ColorPbgra32
    : INaturalPixelInfo<ColorPbgra32>
{
    // This must remain non-readonly so that Unsafe.As() works
    internal byte b;
    /// <summary>
    /// The declaration order b, g, r, a is the memory order that Bgra, FromUInt32 and GetHashCode
    /// reinterpret as one 32-bit value. Reordering these fields changes every packed value and
    /// hash.
    /// </summary>
    internal byte g;
    internal byte r;
    internal byte a;

    /// <summary>
    /// The Blue color channel, from 0 to 255.
    /// </summary>
    public byte B
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => b;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => b = value;
    }

    /// <summary>
    /// The Green color channel, from 0 to 255.
    /// </summary>
    public byte G
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => g;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => g = value;
    }

    /// <summary>
    /// The Red color channel, from 0 to 255.
    /// </summary>
    public byte R
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => r;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => r = value;
    }

    /// <summary>
    /// The Alpha channel, or opacity. This value, along with the RGB channels,
    /// are all premultiplied.
    /// </summary>
    public byte A
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => a;
        // Setting alpha alone does not rescale B, G or R. The caller keeps the channels consistent
        // with the new alpha.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => a = value;
    }

    /// <summary>
    /// Gets or sets this <see cref="ColorPbgra32"/> instance as its packed B, G, R, A equivalent,
    /// where B is in the lowest byte and A is in the highest byte.
    /// For example, BGRA of [B=0x12, G=0x34, R=0x56, A=0x78] will result in a UInt32 of 0x78563412.
    /// </summary>
    public uint Bgra
    {
        // This reads the four bytes in place as a uint, so b lands in the lowest byte only on
        // little-endian hardware. There, B=0x12, G=0x34, R=0x56, A=0x78 reads as 0x78563412.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Unsafe.As<ColorPbgra32, uint>(ref this);
        // All four channels are overwritten by this one store.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => Unsafe.As<ColorPbgra32, uint>(ref this) = value;
    }

    /// <summary>
    /// Casts a <see cref="ColorPrgba32"/> to a <see cref="ColorPbgra32"/>.
    /// </summary>
    /// <param name="color">The color to cast.</param>
    public static explicit operator ColorPbgra32(ColorPrgba32 color) => FromBgra(color.B, color.G, color.R, color.A);

    /// <summary>
    /// Casts a <see cref="ColorPbgra64"/> to a <see cref="ColorPbgra32"/>.
    /// </summary>
    /// <param name="color">The color to cast.</param>
    public static explicit operator ColorPbgra32(ColorPbgra64 color) => FromBgra(
        ColorComponentUtil.Convert16UTo8U(color.B),
        ColorComponentUtil.Convert16UTo8U(color.G),
        ColorComponentUtil.Convert16UTo8U(color.R),
        ColorComponentUtil.Convert16UTo8U(color.A));

    /// <summary>
    /// Creates a premultiplied 32-bit color given B, G, R, and A component values.
    /// </summary>
    /// <param name="b">The blue component, which is expected to be in the 0 to 255 range.</param>
    /// <param name="g">The green component, which is expected to be in the 0 to 255 range.</param>
    /// <param name="r">The red component, which is expected to be in the 0 to 255 range.</param>
    /// <param name="a">The alpha component, which is expected to be in the 0 to 255 range.</param>
    /// <returns>A premultiplied color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorPbgra32 FromBgra(byte b, byte g, byte r, byte a)
    {
        // The shifts place b in bits 0-7 and a in bits 24-31. This matches what the Bgra getter
        // reads back on little-endian hardware, so FromBgra(0x12, 0x34, 0x56, 0x78).Bgra is
        // 0x78563412.
        return new ColorPbgra32() { Bgra = b | ((uint)g << 8) | ((uint)r << 16) | ((uint)a << 24) };
    }

    /// <summary>
    /// Creates a premultiplied 32-bit color given a 32-bit B, G, R, A packed value.
    /// </summary>
    /// <param name="bgra">The B, G, R, A packed value to create this instance from.</param>
    /// <returns>A <see cref="ColorPbgra32"/> that has the same B, G, R, and A channel values as <paramref name="bgra"/>.</returns>
    public static ColorPbgra32 FromUInt32(uint bgra)
    {
        // The bits are taken as they are. Nothing checks that B, G or R stay at or below A.
        return Unsafe.As<uint, ColorPbgra32>(ref bgra);
    }

    /// <summary>
    /// Creates a new non-premultiplied color.
    /// </summary>
    public ColorBgra32 ToUnpremultiplied()
    {
        // The lookup reference is fetched once and shared by the three channel calls below.
        ref byte unscaleLookupRef = ref ByteUtil.UnscaleLookupReference;

        // Alpha is copied unchanged. Only the color channels are unscaled against it.
        return ColorBgra32.FromBgra(
            b: ByteUtil.FastUnscale(ref unscaleLookupRef, this.b, this.a),
            g: ByteUtil.FastUnscale(ref unscaleLookupRef, this.g, this.a),
            r: ByteUtil.FastUnscale(ref unscaleLookupRef, this.r, this.a),
            a: a);
    }

    /// <summary>
    /// Converts a <see cref="ColorPrgba128Float"/> to a <see cref="ColorPbgra32"/> by multiplying by 255 and then ceiling()'ing the result to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static ColorPbgra32 Ceiling(ColorPrgba128Float color)
    {
        // The clamp runs before the byte cast so that inputs outside 0 to 1 saturate instead of
        // wrapping. For example, 0.5 * 255 = 127.5 ceils to 128, and 1.2 * 255 = 306 clamps to
        // 255.
        return ColorPbgra32.FromBgra(
            (byte)Math.Clamp(MathF.Ceiling(color.B * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Ceiling(color.G * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Ceiling(color.R * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Ceiling(color.A * 255 /* (2^8)-1 */), 0, 255));
    }

    /// <summary>
    /// Converts a <see cref="ColorPrgba128Float"/> to a <see cref="ColorPbgra32"/> by multiplying by 255 and then floor()'ing the result to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static ColorPbgra32 Floor(ColorPrgba128Float color)
    {
        // 127.5 floors to 127. Negative products clamp to 0.
        return ColorPbgra32.FromBgra(
            (byte)Math.Clamp(MathF.Floor(color.B * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Floor(color.G * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Floor(color.R * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Floor(color.A * 255 /* (2^8)-1 */), 0, 255));
    }

    /// <summary>
    /// Converts a <see cref="ColorPrgba128Float"/> to a <see cref="ColorPbgra32"/> by multiplying by 255 and then rounding the result to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <param name="mode">The rounding mode to use.</param>
    public static ColorPbgra32 Round(ColorPrgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
    {
        // With the default AwayFromZero, a product of 2.5 becomes 3. With ToEven it becomes 2, and
        // 127.5 becomes 128 under either mode.
        return ColorPbgra32.FromBgra(
            (byte)Math.Clamp(MathF.Round(color.B * 255 /* (2^8)-1 */, mode), 0, 255),
            (byte)Math.Clamp(MathF.Round(color.G * 255 /* (2^8)-1 */, mode), 0, 255),
            (byte)Math.Clamp(MathF.Round(color.R * 255 /* (2^8)-1 */, mode), 0, 255),
            (byte)Math.Clamp(MathF.Round(color.A * 255 /* (2^8)-1 */, mode), 0, 255));
    }

    /// <summary>
    /// Converts a <see cref="ColorPrgba128Float"/> to a <see cref="ColorPbgra32"/> by multiplying by 255 and then truncate()'ing the result to an integer.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static ColorPbgra32 Truncate(ColorPrgba128Float color)
    {
        // For finite input this gives the same byte as Floor. The two differ only below zero,
        // where the clamp yields 0 either way; for example, -0.5 truncates to 0 and floors to -1,
        // which clamps to 0.
        return ColorPbgra32.FromBgra(
            (byte)Math.Clamp(MathF.Truncate(color.B * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Truncate(color.G * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Truncate(color.R * 255 /* (2^8)-1 */), 0, 255),
            (byte)Math.Clamp(MathF.Truncate(color.A * 255 /* (2^8)-1 */), 0, 255));
    }

    /// <summary>
    /// Implements the <see cref="IEquatable{T}"/> interface.
    /// </summary>
    /// <param name="other">The <see cref="ColorPbgra32"/> to compare this instance to.</param>
    /// <returns>True if this instance is equal to <paramref name="other"/>, otherwise false.</returns>
    public bool Equals(ColorPbgra32 other) => Bgra == other.Bgra;

    /// <summary>
    /// Implements value-based equality for <see cref="object.Equals(object?)"/>
    /// </summary>
    /// <param name="obj">The object to compare this instance to.</param>
    /// <returns>True if this instance is equal to <paramref name="obj"/>, otherwise false.</returns>
    public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Compares one <see cref="ColorPbgra32"/> instance with another, determining if they are equal.
    /// </summary>
    /// <param name="a">The left-hand side.</param>
    /// <param name="b">The right-hand side.</param>
    /// <returns>True if both <paramref name="a"/> and <paramref name="b"/> are of equal value.</returns>
    public static bool operator ==(ColorPbgra32 a, ColorPbgra32 b) => a.Equals(b);

    /// <summary>
    /// Compares one <see cref="ColorPbgra32"/> instance with another, determining if they are not equal.
    /// </summary>
    /// <param name="a">The left-hand side.</param>
    /// <param name="b">The right-hand side.</param>
    /// <returns>True if both <paramref name="a"/> and <paramref name="b"/> are not of equal value.</returns>
    public static bool operator !=(ColorPbgra32 a, ColorPbgra32 b) => !(a == b);

    /// <summary>
    /// Implements value-based hash codes for <see cref="object.GetHashCode"/>.
    /// </summary>
    /// <returns>A value-based hash code.</returns>
    public override int GetHashCode() => Unsafe.As<ColorPbgra32, int>(ref this);

    /// <summary>
    /// These sizes must agree with the four byte fields above.
    /// </summary>
    int INaturalPixelInfo.BytesPerPixel => 4;
    int IPixelInfo.BitsPerPixel => 32;
    PixelFormat IPixelInfo.PixelFormat => PixelFormats.Pbgra32;
}
