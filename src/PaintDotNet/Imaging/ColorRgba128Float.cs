using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents a 4 channel color with red, green, blue, and alpha (transparency) components
    /// using a 32-bit floating point per-channel representation.
    /// The format is: left-to-right components are laid out moving towards the higher addresses.
    /// </summary>
    /// <remarks>
    /// This is a blittable struct intended to represent individual pixels.
    /// </remarks>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ColorRgba128Float
        : INaturalPixelInfo<ColorRgba128Float>
        , IEquatable<ColorRgba128Float>
        , IRgbaPixelInfo<ColorRgba128Float>
        , ISpanParsable<ColorRgba128Float>
    {
        /// <inheritdoc cref="PixelInfo.Transparent"/>
        public static ColorRgba128Float Transparent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Field order is part of the layout: the indexer, the bit casts to and from Vector4,
        /// Vector128&lt;float&gt;, Vector4Float and ColorRgb128Float, and the parse and format
        /// order all assume r, g, b, a at byte offsets 0, 4, 8 and 12. Reordering or adding fields
        /// breaks them silently.
        /// </summary>
        internal float r;
        internal float g;
        internal float b;
        internal float a;

        /// <inheritdoc cref="IRgbaPixelInfo{TSelf}.R"/>
        public float R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.r;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.r = value;
        }

        /// <inheritdoc cref="IRgbaPixelInfo{TSelf}.G"/>
        public float G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.g;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.g = value;
        }

        /// <inheritdoc cref="IRgbaPixelInfo{TSelf}.B"/>
        public float B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.b;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.b = value;
        }

        /// <inheritdoc cref="IRgbaPixelInfo{TSelf}.A"/>
        public float A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.a;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.a = value;
        }

        /// <inheritdoc cref="IRgbaPixelInfo{TSelf}.Rgb"/>
        public readonly ColorRgb96Float Rgb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(this.r, this.g, this.b);
        }

        /// <summary>
        /// Gets or sets an individual channel value in this color.
        /// </summary>
        /// <value>The channel value, as a float, at the given index.</value>
        /// <param name="index">The zero-based index of the channel value. Specifically: <c>0</c> gets or sets <see cref="r"/> (as a <see cref="float"/>), <c>1</c> gets or sets <see cref="g"/>, <c>2</c> gets or sets <see cref="b"/>, and <c>3</c> gets or sets <see cref="a"/>.</param>
        public float this[int index]
        {
            readonly get
            {
                // Reinterprets this instance as four contiguous floats, so index 0..3 maps to r,
                // g, b, a by position. Any other index throws IndexOutOfRangeException from the
                // span indexer.
                return MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgba128Float, float>()[index];
            }
            set
            {
                // Writes through a span over this instance's own storage, so the change lands in
                // the field itself.
                MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgba128Float, float>()[index] = value;
            }
        }

        /// <inheritdoc cref="PixelInfo.Intensity"/>
        public readonly float Intensity
        {
            // The weights sum to 1.0 and alpha is ignored. Opaque white gives 1.0, pure green (0,
            // 1, 0) gives 0.587, and pure blue gives 0.114.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (0.114f * this.B) + (0.587f * this.G) + (0.299f * this.R);
        }

        /// <summary>
        /// Creates a new instance of <see cref="ColorRgba128Float" />.
        /// </summary>
        /// <param name="r">The red channel intensity, which must be in the range [0, 1].</param>
        /// <param name="g">The green channel intensity, which must be in the range [0, 1].</param>
        /// <param name="b">The blue channel intensity, which must be in the range [0, 1].</param>
        /// <param name="a">The alpha (transparency), which must be in the range [0, 1].</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgba128Float(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Creates a new instance of <see cref="ColorRgba128Float" />.
        /// </summary>
        /// <param name="rgb">The RGB color.</param>
        /// <param name="a">The alpha (transparency), which must be in the range [0, 1].</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgba128Float(ColorRgb96Float rgb, float a)
        {
            this.r = rgb.R;
            this.g = rgb.G;
            this.b = rgb.B;
            this.a = a;
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgba128Float other)
        {
            // float.Equals treats NaN as equal to NaN, so a color with a NaN channel equals itself
            // here. The == operator does not. Both treat 0 and -0 as equal.
            bool isEqual =
                this.r.Equals(other.r) &&
                this.g.Equals(other.g) &&
                this.b.Equals(other.b) &&
                this.a.Equals(other.a);

            return isEqual;
        }

        /// <inheritdoc cref="object.Equals(object?)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Returns a value indicating whether two instances are equal.
        /// </summary>
        /// <param name="lhs">The instance on the left-hand side of the == operator.</param>
        /// <param name="rhs">The instance on the right-hand side of the == operator.</param>
        /// <returns><see langword="true"/> if <paramref name="lhs"/> and <paramref name="rhs"/> are equal; <see langword="false"/> otherwise.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgba128Float lhs, ColorRgba128Float rhs)
        {
            // IEEE comparison: a NaN in any channel makes this false, even when both operands are
            // the same value. Dictionaries and other IEquatable users go through Equals instead.
            return
                lhs.r == rhs.r &&
                lhs.g == rhs.g &&
                lhs.b == rhs.b &&
                lhs.a == rhs.a;
        }

        /// <summary>
        /// Returns a value indicating whether two instances are not equal.
        /// </summary>
        /// <param name="lhs">The instance on the left-hand side of the != operator.</param>
        /// <param name="rhs">The instance on the right-hand side of the != operator.</param>
        /// <returns><see langword="true"/> if <paramref name="lhs"/> and <paramref name="rhs"/> are not equal; <see langword="false"/> otherwise.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgba128Float lhs, ColorRgba128Float rhs)
        {
            // Plain negation of ==, so a color holding NaN is != to itself.
            return !(lhs == rhs);
        }

        /// <inheritdoc cref="object.GetHashCode"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() =>
            HashCodeUtil.CombineHashCodes(this.r.GetHashCode(), this.g.GetHashCode(), this.b.GetHashCode(), this.a.GetHashCode());

        /// <summary>
        /// Blends a and b, using cbAlpha, in most typical fashion
        /// </summary>
        /// <param name="ca">Color.</param>
        /// <param name="cb">Color.</param>
        /// <param name="cbAlpha">Alpha of B.</param>
        /// <returns>Color.</returns>
        internal static ColorRgba128Float Blend(ColorRgba128Float ca, ColorRgba128Float cb, float cbAlpha)
        {
            // The interpolation runs on premultiplied values so a transparent color's RGB cannot
            // tint the result. Example: opaque red (1,0,0,1) blended with transparent blue
            // (0,0,1,0) at cbAlpha 0.5 gives premultiplied (0.5,0,0,0.5), which unpremultiplies to
            // (1,0,0,0.5). Lerping straight values would give a purple (0.5,0,0.5,0.5).
            ColorPrgba128Float paPremul = ca.ToPremultiplied();
            ColorPrgba128Float pbPremul = cb.ToPremultiplied();

            // float.Lerp does not clamp: cbAlpha 0 yields ca's premultiplied values and 1 yields
            // cb's, while values outside [0, 1] extrapolate.
            ColorPrgba128Float colorPremul = new ColorPrgba128Float(
                float.Lerp(paPremul.R, pbPremul.R, cbAlpha),
                float.Lerp(paPremul.G, pbPremul.G, cbAlpha),
                float.Lerp(paPremul.B, pbPremul.B, cbAlpha),
                float.Lerp(paPremul.A, pbPremul.A, cbAlpha));

            return colorPremul.ToUnpremultiplied();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector4(ColorRgba128Float color)
        {
            // A pure reinterpretation with no conversion: r, g, b, a become X, Y, Z, W (elements
            // 0..3). This needs both types to be exactly 16 bytes.
            return Unsafe.BitCast<ColorRgba128Float, Vector4>(color);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector128<float>(ColorRgba128Float color)
        {
            return Unsafe.BitCast<ColorRgba128Float, Vector128<float>>(color);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector4Float(ColorRgba128Float color)
        {
            return Unsafe.BitCast<ColorRgba128Float, Vector4Float>(color);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba128Float(Vector4 vector)
        {
            return Unsafe.BitCast<Vector4, ColorRgba128Float>(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba128Float(Vector128<float> vector)
        {
            return Unsafe.BitCast<Vector128<float>, ColorRgba128Float>(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba128Float(Vector4Float vector)
        {
            return Unsafe.BitCast<Vector4Float, ColorRgba128Float>(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorGray8 color)
        {
            // Gray sources copy one value into all three color channels and are always fully
            // opaque.
            float c = ColorComponentUtil.Convert8UTo32F(color.Intensity);
            return new ColorRgba128Float(c, c, c, 1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorGray16 color)
        {
            float c = ColorComponentUtil.Convert16UTo32F(color.Intensity);
            return new ColorRgba128Float(c, c, c, 1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorGray16Half color)
        {
            // Widening a half to a float is exact, so no rounding happens here.
            float c = (float)color.Intensity;
            return new ColorRgba128Float(c, c, c, 1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorGray32Float color)
        {
            float c = color.Intensity;
            return new ColorRgba128Float(c, c, c, 1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorBgr24 color)
        {
            // Channels are read by name, so the source's blue-first memory order does not affect
            // the result.
            return new ColorRgba128Float(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba128Float(ColorBgr32 color)
        {
            // Alpha comes from the ColorBgr32-to-ColorBgra32 conversion, not from a fixed 1.0 as
            // in the 24-bit and 48-bit cases.
            return (ColorRgba128Float)(ColorBgra32)color;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorBgr48 color)
        {
            return new ColorRgba128Float(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorBgra32 color)
        {
            return new ColorRgba128Float(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                ColorComponentUtil.Convert8UTo32F(color.A));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(Color gdipColor)
        {
            // Goes through ColorBgra32, so the result has only 8-bit precision per channel.
            return (ColorRgba128Float)(ColorBgra32)gdipColor;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorBgra64 color)
        {
            return new ColorRgba128Float(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                ColorComponentUtil.Convert16UTo32F(color.A));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgb24 color)
        {
            return new ColorRgba128Float(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba128Float(ColorRgb32 color)
        {
            return (ColorRgba128Float)(ColorRgba32)color;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgb48 color)
        {
            return new ColorRgba128Float(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgb48Half color)
        {
            return new ColorRgba128Float((float)color.R, (float)color.G, (float)color.B, 1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgba32 color)
        {
            return new ColorRgba128Float(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                ColorComponentUtil.Convert8UTo32F(color.A));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgba64 color)
        {
            return new ColorRgba128Float(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                ColorComponentUtil.Convert16UTo32F(color.A));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgba64Half color)
        {
            return new ColorRgba128Float((float)color.R, (float)color.G, (float)color.B, (float)color.A);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgb96Float color)
        {
            return new ColorRgba128Float(color.r, color.g, color.b, 1.0f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba128Float(ColorRgb128Float color)
        {
            // Raw 16-byte copy: the fourth float of the source becomes a unchanged. Unlike the
            // ColorRgb96Float conversion, no 1.0 is substituted.
            return Unsafe.BitCast<ColorRgb128Float, ColorRgba128Float>(color);
        }

        /// <inheritdoc cref="IRgbaPixelInfo{TSelf}.ToPremultiplied"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly ColorPrgba128Float ToPremultiplied()
        {
            // Straight-to-premultiplied: color channels are scaled by alpha and alpha is kept. (1,
            // 0.5, 0, 0.5) becomes (0.5, 0.25, 0, 0.5). At alpha 0 all color information becomes
            // 0.
            return new ColorPrgba128Float(this.R * this.A, this.G * this.A, this.B * this.A, this.A);
        }

        /// <summary>
        /// Returns a string representation of this color.
        /// </summary>
        public override readonly string ToString()
        {
            // A fixed culture keeps the decimal separator '.' so the text does not vary with the
            // thread culture and does not clash with the ", " separators.
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;

            // Output order is R, G, B, A, matching the order TryParse reads tokens.
            return string.Create(formatProvider, $"{this.R}, {this.G}, {this.B}, {this.A}");
        }

        /// <summary>
        /// Parses the given input string as a <see cref="ColorRgba128Float"/>.
        /// </summary>
        /// <param name="s">String to parse.</param>
        /// <exception cref="FormatException"><paramref name="s"/> is not in a correct format.</exception>
        public static ColorRgba128Float Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out ColorRgba128Float result))
            {
                // The message includes the whole input text.
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgba128Float)}.");
            }

            return result;
        }

        /// <inheritdoc cref="Parse(ReadOnlySpan{char})"/>
        public static ColorRgba128Float Parse(string s)
        {
            // A null string becomes an empty span, so this throws FormatException rather than
            // ArgumentNullException.
            return Parse(s.AsSpan());
        }

        /// <summary>
        /// Attempt to parse the given input string as a <see cref="ColorRgba128Float"/>.
        /// </summary>
        /// <param name="s">String to parse.</param>
        /// <param name="result">Instance of a <see cref="ColorRgba128Float"/> if the conversion succeeded.</param>
        /// <returns><see langword="true"/> if the conversion succeeded; <see langword="false"/> otherwise.</returns>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgba128Float result)
        {
            // Empty input fails and leaves result as Transparent (all zeros).
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            TokenizerHelper th = new(s, null);

            // All four tokens are always attempted. Success needs every one of them, and a partial
            // parse never leaks into result.
            bool parsedR = th.TryParseNextToken<float>(null, out float r);
            bool parsedG = th.TryParseNextToken<float>(null, out float g);
            bool parsedB = th.TryParseNextToken<float>(null, out float b);
            bool parsedA = th.TryParseNextToken<float>(null, out float a);

            if (parsedR && parsedG && parsedB && parsedA)
            {
                result = new ColorRgba128Float(r, g, b, a);
                return true;
            }

            result = default;
            return false;
        }

        /// <inheritdoc cref="TryParse(ReadOnlySpan{char}, out ColorRgba128Float)"/>
        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out ColorRgba128Float result)
        {
            // AsSpan on a null string yields an empty span, so null returns false instead of
            // throwing.
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The format provider is ignored by all four interface forms, which always delegate to the
        /// provider-less overloads.
        /// </summary>
        static ColorRgba128Float ISpanParsable<ColorRgba128Float>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorRgba128Float>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgba128Float result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorRgba128Float>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out ColorRgba128Float result)
        {
            return TryParse(s, out result);
        }

        static ColorRgba128Float IParsable<ColorRgba128Float>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        /// <summary>
        /// sizeof is 16 bytes (four floats), so this reports 128 bits.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => sizeof(ColorRgba128Float) * 8;
        readonly int INaturalPixelInfo.BytesPerPixel => sizeof(ColorRgba128Float);
        readonly int IPixelInfo.ChannelCount => 4;
        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgba128Float;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;
        readonly bool IPixelInfo.SupportsTransparency => true;
        readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Rgba;

        readonly void IInternalImpl.InternalImplementationOnly() { }
    }
}
