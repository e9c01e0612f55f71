using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Four-channel (RGBA) 32-bit (4 8-bit unsigned integer channels) pixel with channel ordering PRGBA, using premultiplied alpha.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ColorPrgba32
        : INaturalPixelInfo<ColorPrgba32>
        , IRgbaPixelInfo<ColorPrgba32>
    {
        /// <summary>
        /// All four channels live in this one uint, so equality, hashing and whole-pixel copies
        /// each work on a single 32-bit value. It must stay the only field, because FromRgba and
        /// FromUInt32 skip zero-initialisation and assign only this one.
        /// </summary>
        private uint rgba;

        /// <summary>
        /// Gets or sets the R component (red channel) value.
        /// </summary>
        public byte R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent0(this.rgba);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.rgba = ColorComponentUtil.SetComponent0(this.rgba, value);
        }

        /// <summary>
        /// Gets or sets the G component (green channel) value.
        /// </summary>
        public byte G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent1(this.rgba);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.rgba = ColorComponentUtil.SetComponent1(this.rgba, value);
        }

        /// <summary>
        /// Gets or sets the B component (blue channel) value.
        /// </summary>
        public byte B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent2(this.rgba);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.rgba = ColorComponentUtil.SetComponent2(this.rgba, value);
        }

        /// <summary>
        /// Gets or sets the A (alpha) component value.
        /// </summary>
        public byte A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent3(this.rgba);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.rgba = ColorComponentUtil.SetComponent3(this.rgba, value);
        }

        /// <summary>
        /// Gets or sets this pixel's RGBA value in a packed <see cref="uint"/>.
        /// </summary>
        /// <remarks>
        /// Colors are packed into a <see cref="uint"/> from first to last channel, where the first channel is stored in the
        /// least-significant bits in little endian order.
        /// </remarks>
        public uint Rgba
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.rgba;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.rgba = value;
        }

        /// <summary>
        /// Gets or sets the channel value at the specified index.
        /// </summary>
        /// <param name="index">The channel's zero-based index.</param>
        /// <exception cref="IndexOutOfRangeException">The index is outside the bounds of the pixel.</exception>
        public unsafe byte this[int index]
        {
            // The packed uint is read as four bytes in memory order. Index 0 is the
            // least-significant byte of Rgba only on little-endian hardware, and any index outside
            // 0 to 3 throws.
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorPrgba32, byte>()[index];
            // Only one byte of the packed value is rewritten in place, and the other three
            // channels keep their values.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorPrgba32, byte>()[index] = value;
        }

        /// <summary>
        /// Explicitly converts a <see cref="uint"/> to <see cref="ColorPrgba32"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorPrgba32(uint rgba) => FromUInt32(rgba);

        /// <summary>
        /// Explicitly converts a <see cref="ColorPrgba32"/> instance to <see cref="uint"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator uint(ColorPrgba32 color) => color.Rgba;

        /// <summary>
        /// Implicitly converts a <see cref="ColorGray8"/> instance to <see cref="ColorPrgba32"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba32(ColorGray8 color) => new(color.Intensity, color.Intensity, color.Intensity, 255);

        /// <summary>
        /// Implicitly converts a <see cref="ColorBgr24"/> instance to <see cref="ColorPrgba32"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba32(ColorBgr24 color) => new(color.R, color.G, color.B, 255);

        /// <summary>
        /// Implicitly converts a <see cref="ColorPbgra32"/> instance to <see cref="ColorPrgba32"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba32(ColorPbgra32 color) => ColorPrgba32.FromUInt32(ColorComponentUtil.XyzwToZyxw(color.Bgra));

        /// <summary>
        /// Implicitly converts a <see cref="ColorRgb24"/> instance to <see cref="ColorPrgba32"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba32(ColorRgb24 color) => new(color.R, color.G, color.B, 255);

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPrgba32"/> structure.
        /// </summary>
        /// <param name="r">The red channel value.</param>
        /// <param name="g">The green channel value.</param>
        /// <param name="b">The blue channel value.</param>
        /// <param name="a">The alpha channel value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorPrgba32(byte r, byte g, byte b, byte a)
        {
            this.rgba = ColorComponentUtil.XyzwToUInt32(r, g, b, a);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPrgba32"/> structure.
        /// </summary>
        /// <param name="rgba">This pixel's RGBA value in a packed <see cref="uint"/>. Colors are packed into a <see cref="uint"/>
        /// from first to last channel, where the first channel is stored in the least-significant bits in little endian order.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorPrgba32(uint rgba)
        {
            this.rgba = rgba;
        }

        /// <summary>
        /// Returns a new <see cref="ColorPrgba32"/> instance with the specified RGBA channel values.
        /// </summary>
        /// <param name="r">The red channel value.</param>
        /// <param name="g">The green channel value.</param>
        /// <param name="b">The blue channel value.</param>
        /// <param name="a">The alpha channel value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorPrgba32 FromRgba(byte r, byte g, byte b, byte a)
        {
            // SkipInit is sound only because rgba, the sole field, is written on the next line
            // before the value is used.
            Unsafe.SkipInit<ColorPrgba32>(out var color);
            color.rgba = ColorComponentUtil.XyzwToUInt32(r, g, b, a);
            return color;
        }

        /// <summary>
        /// Returns a new <see cref="ColorPrgba32"/> instance with an RGBA value stored in a packed <see cref="uint"/>.
        /// </summary>
        /// <param name="rgba">This pixel's RGBA value in a packed <see cref="uint"/>. Colors are packed into a <see cref="uint"/>
        /// from first to last channel, where the first channel is stored in the least-significant bits in little endian order.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorPrgba32 FromUInt32(uint rgba)
        {
            Unsafe.SkipInit<ColorPrgba32>(out var color);
            color.rgba = rgba;
            return color;
        }

        /// <summary>
        /// Gets this color's unpremultiplied value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly ColorRgba32 ToUnpremultiplied()
        {
            // The table reference is fetched once and shared by the three colour channels. Alpha
            // passes through unchanged because it is never premultiplied.
            ref var lookup = ref ByteUtil.UnscaleLookupRef;
            return ColorRgba32.FromRgba(
                ByteUtil.FastUnscale(ref lookup, this.R, this.A),
                ByteUtil.FastUnscale(ref lookup, this.G, this.A),
                ByteUtil.FastUnscale(ref lookup, this.B, this.A),
                this.A);
        }

        /// <summary>
        /// Converts <paramref name="color"/> to a <see cref="ColorPrgba32"/> instance with each component computed
        /// using Ceiling().
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorPrgba32 Ceiling(ColorPrgba128Float color)
        {
            // All four channels use the same monotonic rounding. A colour channel no greater than
            // alpha in the float input therefore stays no greater than alpha here, which keeps the
            // premultiplied rule. For example, 0.5 scales to 127.5 and rounds up to 128.
            return FromRgba(
                (byte)Math.Clamp(MathF.Ceiling(color.R * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Ceiling(color.G * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Ceiling(color.B * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Ceiling(color.A * 255.0f), 0.0f, 255.0f));
        }

        /// <summary>
        /// Converts <paramref name="color"/> to a <see cref="ColorPrgba32"/> instance with each component computed
        /// using Floor().
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorPrgba32 Floor(ColorPrgba128Float color)
        {
            // For example, 0.5 scales to 127.5 and floors to 127. Values above 1 clamp to 255, and
            // negative values clamp to 0.
            return FromRgba(
                (byte)Math.Clamp(MathF.Floor(color.R * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Floor(color.G * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Floor(color.B * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Floor(color.A * 255.0f), 0.0f, 255.0f));
        }

        /// <summary>
        /// Converts <paramref name="color"/> to a <see cref="ColorPrgba32"/> instance with each component computed
        /// using Round(), given the specified midpoint rounding mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorPrgba32 Round(ColorPrgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // Each channel is scaled by 255, rounded with the given mode, and then clamped, so
            // input below 0 or above 1, such as -0.2 or 1.3, becomes 0 or 255 before the byte
            // cast. For example, 0.5 gives 127.5, which becomes 128 under both AwayFromZero and
            // ToEven. A channel giving 126.5 becomes 127 under AwayFromZero but 126 under ToEven.
            return FromRgba(
                (byte)Math.Clamp(MathF.Round(color.R * 255.0f, mode), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Round(color.G * 255.0f, mode), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Round(color.B * 255.0f, mode), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Round(color.A * 255.0f, mode), 0.0f, 255.0f));
        }

        /// <summary>
        /// Converts <paramref name="color"/> to a <see cref="ColorPrgba32"/> instance with each component computed
        /// using Truncate().
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorPrgba32 Truncate(ColorPrgba128Float color)
        {
            // After clamping, this gives the same bytes as Floor. The two differ only for negative
            // products, and those end at 0 either way.
            return FromRgba(
                (byte)Math.Clamp(MathF.Truncate(color.R * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Truncate(color.G * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Truncate(color.B * 255.0f), 0.0f, 255.0f),
                (byte)Math.Clamp(MathF.Truncate(color.A * 255.0f), 0.0f, 255.0f));
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorPrgba32 other) => this == other;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// The packed values are compared, so two colours are equal only when all four bytes match.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorPrgba32 a, ColorPrgba32 b) => a.rgba == b.rgba;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorPrgba32 a, ColorPrgba32 b) => !(a == b);

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() => (int)this.rgba;

        /// <inheritdoc/>
        public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{R}, {G}, {B}, {A}");

        /// <inheritdoc cref="ISpanParsable{T}.Parse(ReadOnlySpan{char}, IFormatProvider?)"/>
        public static ColorPrgba32 Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out var result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorPrgba32)}.");
            }

            return result;
        }

        /// <inheritdoc cref="IParsable{T}.Parse(string, IFormatProvider?)"/>
        public static ColorPrgba32 Parse(string s) => Parse(s.AsSpan());

        /// <summary>
        /// Tries to parse a span of characters holding four comma-separated channel values into a color.
        /// </summary>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorPrgba32 result)
        {
            // Empty input fails at once. A null string also arrives here as an empty span through
            // AsSpan.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            var th = new TokenizerHelper(s);

            // Each token must parse as a byte, and the tokens are read in r, g, b, a order. The &&
            // chain stops at the first failure, and any failure leaves result at the transparent
            // default.
            if (th.TryParseNextToken<byte>(null, out var r)
                && th.TryParseNextToken<byte>(null, out var g)
                && th.TryParseNextToken<byte>(null, out var b)
                && th.TryParseNextToken<byte>(null, out var a))
            {
                result = FromRgba(r, g, b, a);
                return true;
            }

            result = default;
            return false;
        }

        /// <summary>
        /// Tries to parse a string holding four comma-separated channel values into a color.
        /// </summary>
        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorPrgba32 result) => TryParse(s.AsSpan(), out result);

        /// <summary>
        /// The provider argument is ignored, and parsing follows the fixed rules of Parse and
        /// TryParse above.
        /// </summary>
        static ColorPrgba32 ISpanParsable<ColorPrgba32>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

        static bool ISpanParsable<ColorPrgba32>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorPrgba32 result) => TryParse(s, out result);
        /// <summary>
        /// A null string is accepted here and yields false.
        /// </summary>
        static bool IParsable<ColorPrgba32>.TryParse(string? s, IFormatProvider? provider, out ColorPrgba32 result) => TryParse(s, out result);
        static ColorPrgba32 IParsable<ColorPrgba32>.Parse(string s, IFormatProvider? provider) => Parse(s);

        #region IPixelInfo

        /// <summary>
        /// 32 bits and 4 bytes match the single uint field, and the byte indexer relies on that
        /// size.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 32;

        readonly int INaturalPixelInfo.BytesPerPixel => 4;

        readonly int IPixelInfo.ChannelCount => 4;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Prgba32;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

        readonly bool IPixelInfo.SupportsTransparency => true;

        readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Prgba;

        readonly void IInternalImpl.InternalImplementationOnly() { }

        #endregion
    }
}
