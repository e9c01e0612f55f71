using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents a natural pixel with half-precision floating channels.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is an sRGB color.
    /// </para>
    /// </remarks>
    [StructLayout(LayoutKind.Sequential)]
    public struct ColorRgba64Half
        : INaturalPixelInfo<ColorRgba64Half>
        , IRgbaPixelInfo<ColorRgba64Half>
        , IEquatable<ColorRgba64Half>
        , ISpanParsable<ColorRgba64Half>
    {
        /// <summary>
        /// Field order and layout are load-bearing. The indexer, the BitCast from ColorRgb64Half
        /// and the 64-bit / 8-byte pixel info all assume exactly four Half values stored as r, g,
        /// b, a with no padding.
        /// </summary>
        internal Half r;
        internal Half g;
        internal Half b;
        internal Half a;

        /// <summary>
        /// Gets a <see cref="ColorRgba64Half"/> that is all zeroes.
        /// </summary>
        /// <remarks>
        /// This is the same as <see langword="default"/>.
        /// </remarks>
        public static ColorRgba64Half Transparent
        {
            // All four channels are zero, alpha included, so this is also the value of an
            // uninitialized pixel.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the red channel intensity of this pixel. The value ranges from <c>0.0f</c> to <c>1.0f</c>.
        /// </summary>
        public Half R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.r;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.r = value;
        }

        /// <summary>
        /// Gets or sets the green channel intensity of this pixel. The value ranges from <c>0.0f</c> to <c>1.0f</c>.
        /// </summary>
        public Half G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.g;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.g = value;
        }

        /// <summary>
        /// Gets or sets the blue channel intensity of this pixel. The value ranges from <c>0.0f</c> to <c>1.0f</c>.
        /// </summary>
        public Half B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.b;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.b = value;
        }

        /// <summary>
        /// Gets or sets the alpha channel intensity of this pixel. The value ranges from <c>0.0f</c> to <c>1.0f</c>.
        /// </summary>
        public Half A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.a;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.a = value;
        }

        /// <summary>
        /// Obtains the RGB part of this color information.
        /// </summary>
        public readonly ColorRgb48Half Rgb
        {
            // Alpha is dropped. Pairing the result with the constructor that takes an RGB value
            // and an alpha rebuilds the color.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new ColorRgb48Half(r, g, b);
        }

        /// <summary>
        /// Accesses pixel channel information using indexing semantics. 
        /// </summary>
        /// <param name="index">The channel, in R-G-B-A order. R==0, G==1, B==2, A==3.</param>
        public Half this[int index]
        {
            // Reinterprets this struct as a span of four Half values, so index 0..3 maps to r, g,
            // b, a only because of the field order and sequential layout. Any other index throws
            // IndexOutOfRangeException from the span indexer.
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgba64Half, Half>()[index];

            // The write goes straight into this instance's storage through the span, so it changes
            // the channel in place.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgba64Half, Half>()[index] = value;
        }

        /// <summary>
        /// Gets a grayscale value for this pixel.
        /// </summary>
        public readonly Half Intensity
        {
            // Weights 0.299, 0.587 and 0.114 sum to 1.0, so an opaque white or any gray keeps its
            // level, for example 0.5 gray gives about 0.5. Alpha is ignored. The sum is formed in
            // float and rounded to Half once.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (Half)(0.114f * (float)B + 0.587f * (float)G + 0.299f * (float)R);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgba64Half"/> struct.
        /// </summary>
        /// <param name="r">The color's red component.</param>
        /// <param name="g">The color's green component.</param>
        /// <param name="b">The color's blue component.</param>
        /// <param name="a">The color's alpha component.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgba64Half(Half r, Half g, Half b, Half a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgba64Half"/> struct.
        /// </summary>
        /// <param name="rgb">The color's RGB component.</param>
        /// <param name="a">The color's alpha component.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgba64Half(ColorRgb48Half rgb, Half a)
        {
            this.r = rgb.R;
            this.g = rgb.G;
            this.b = rgb.B;
            this.a = a;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <see langword="true"/> if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, <see langword="false"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgba64Half other) => this.r.Equals(other.r) && this.g.Equals(other.g) && this.b.Equals(other.b) && this.a.Equals(other.a);

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        /// <see langword="true"/> if the specified <see cref="object"/> is equal to this instance;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Compares two <see cref="ColorRgba64Half"/> values for equality.
        /// </summary>
        /// <param name="lhs">The left-hand side.</param>
        /// <param name="rhs">The right-hand side.</param>
        /// <returns>A value indicating if lhs is equal to rhs.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgba64Half lhs, ColorRgba64Half rhs)
        {
            // Uses IEEE comparison on each channel, so a color with a NaN channel is never == to
            // itself, while Equals treats NaN as equal to NaN. Hash-based collections follow
            // Equals, not this operator.
            return lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;
        }

        /// <summary>
        /// Compares two <see cref="ColorRgba64Half"/> values for inequality.
        /// </summary>
        /// <param name="lhs">The left-hand side.</param>
        /// <param name="rhs">The right-hand side.</param>
        /// <returns>A value indicating if lhs is not equal to rhs.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgba64Half lhs, ColorRgba64Half rhs) => !(lhs == rhs);

        /// <summary>
        /// Gets a hash code for this instance suitable for use in hash tables.
        /// </summary>
        /// <returns>This object's hash code.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(this.r.GetHashCode(), this.g.GetHashCode(), this.b.GetHashCode(), this.a.GetHashCode());

        /// <summary>
        /// Performs an implicit reinterpret cast that converts from <see cref="ColorGray8"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorGray8 color)
        {
            // The single gray level is replicated into R, G and B, and the result is fully opaque.
            var value = ColorComponentUtil.Convert8UTo16F(color.Intensity);
            return new ColorRgba64Half(value, value, value, Half.One);
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorGray16"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorGray16 color)
        {
            // A 16-bit level has more distinct steps than Half can represent near 1.0, so
            // neighbouring inputs can map to the same value.
            var value = ColorComponentUtil.Convert16UTo16F(color.Intensity);
            return new ColorRgba64Half(value, value, value, Half.One);
        }

        /// <summary>
        /// Performs an implicit cast that converts from <see cref="ColorGray16Half"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorGray16Half color)
        {
            var value = color.Intensity;
            return new ColorRgba64Half(value, value, value, Half.One);
        }

        /// <summary>
        /// Performs an explicit cast that converts from <see cref="ColorGray32Float"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorGray32Float color)
        {
            // Narrowing from float loses precision, and values beyond the Half range become
            // infinity.
            Half value = (Half)color.Intensity;
            return new ColorRgba64Half(value, value, value, Half.One);
        }

        /// <summary>
        /// Performs an implicit reinterpret cast that converts from <see cref="ColorBgr24"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorBgr24 color)
        {
            return new ColorRgba64Half(
                ColorComponentUtil.Convert8UTo16F(color.R),
                ColorComponentUtil.Convert8UTo16F(color.G),
                ColorComponentUtil.Convert8UTo16F(color.B),
                Half.One);
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorBgr32"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorBgr32 color)
        {
            // Delegates to the ColorBgra32 conversion so the 8-bit to Half channel mapping is
            // defined in one place. The resulting alpha is whatever the ColorBgr32 to ColorBgra32
            // step produces.
            return (ColorRgba64Half)(ColorBgra32)color;
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorBgr48"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorBgr48 color)
        {
            return new ColorRgba64Half(
                ColorComponentUtil.Convert16UTo16F(color.R),
                ColorComponentUtil.Convert16UTo16F(color.G),
                ColorComponentUtil.Convert16UTo16F(color.B),
                Half.One);
        }

        /// <summary>
        /// Performs an implicit reinterpret cast that converts from <see cref="ColorBgra32"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with pixel information that matches <paramref name="color"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorBgra32 color)
        {
            return new(
                ColorComponentUtil.Convert8UTo16F(color.R),
                ColorComponentUtil.Convert8UTo16F(color.G),
                ColorComponentUtil.Convert8UTo16F(color.B),
                ColorComponentUtil.Convert8UTo16F(color.A));
        }

        /// <summary>
        /// Performs an implicit reinterpret cast that converts from <see cref="System.Drawing.Color"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with pixel information that matches <paramref name="gdipColor"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(System.Drawing.Color gdipColor)
        {
            // Goes through ColorBgra32, so each channel carries at most 8 bits of precision before
            // it is widened to Half.
            return (ColorBgra32)gdipColor;
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorBgra64"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with pixel information that matches <paramref name="color"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorBgra64 color)
        {
            return new(
                ColorComponentUtil.Convert16UTo16F(color.R),
                ColorComponentUtil.Convert16UTo16F(color.G),
                ColorComponentUtil.Convert16UTo16F(color.B),
                ColorComponentUtil.Convert16UTo16F(color.A));
        }

        /// <summary>
        /// Performs an implicit reinterpret cast that converts from <see cref="ColorRgb24"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorRgb24 color)
        {
            return new ColorRgba64Half(
                ColorComponentUtil.Convert8UTo16F(color.R),
                ColorComponentUtil.Convert8UTo16F(color.G),
                ColorComponentUtil.Convert8UTo16F(color.B),
                Half.One);
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorRgb32"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorRgb32 color)
        {
            // Same routing as the Bgr32 conversion, but through ColorRgba32. Alpha comes from the
            // ColorRgb32 to ColorRgba32 step.
            return (ColorRgba64Half)(ColorRgba32)color;
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorRgb48"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorRgb48 color)
        {
            return new(
                ColorComponentUtil.Convert16UTo16F(color.R),
                ColorComponentUtil.Convert16UTo16F(color.G),
                ColorComponentUtil.Convert16UTo16F(color.B),
                Half.One);
        }

        /// <summary>
        /// Performs an implicit reinterpret cast that converts from <see cref="ColorRgb48Half"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color as <paramref name="color"/>, but with
        /// alpha set to <c>1.0f</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorRgb48Half color)
        {
            // Has the same effect as building from the three RGB channels with alpha 1.0.
            return new(color, Half.One);
        }

        /// <summary>
        /// Performs an implicit cast that converts from <see cref="ColorRgb64Half"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color and pixel information as <paramref name="color"/>.
        /// </returns>
        /// <remarks>
        /// This is a direct memory reinterpretation, no byte order conversion is performed.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorRgb64Half color)
        {
            // Copies the 8 raw bytes unchanged. Whatever ColorRgb64Half keeps in its fourth Half
            // slot becomes alpha here. Unsafe.BitCast throws NotSupportedException if the two
            // types ever differ in size.
            return Unsafe.BitCast<ColorRgb64Half, ColorRgba64Half>(color);
        }

        /// <summary>
        /// Performs an implicit reinterpret cast that converts from <see cref="ColorRgba32"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color and alpha as <paramref name="color"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgba64Half(ColorRgba32 color)
        {
            return new ColorRgba64Half(
                ColorComponentUtil.Convert8UTo16F(color.R),
                ColorComponentUtil.Convert8UTo16F(color.G),
                ColorComponentUtil.Convert8UTo16F(color.B),
                ColorComponentUtil.Convert8UTo16F(color.A));
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorRgba64"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color and alpha as <paramref name="color"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorRgba64 color)
        {
            return new(
                ColorComponentUtil.Convert16UTo16F(color.R),
                ColorComponentUtil.Convert16UTo16F(color.G),
                ColorComponentUtil.Convert16UTo16F(color.B),
                ColorComponentUtil.Convert16UTo16F(color.A));
        }

        /// <summary>
        /// Performs an explicit reinterpret cast that converts from <see cref="ColorRgba128Float"/> to <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="ColorRgba64Half"/> with the same color and alpha as <paramref name="color"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgba64Half(ColorRgba128Float color)
        {
            // Narrowing from float rounds each channel to Half precision. Magnitudes beyond the
            // Half range become infinity, and NaN stays NaN.
            return new((Half)color.R, (Half)color.G, (Half)color.B, (Half)color.A);
        }

        /// <summary>
        /// Converts this <see cref="ColorRgba64Half"/> object to a <see cref="ColorPrgba64Half"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="ColorPrgba64Half"/> equivalent.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly ColorPrgba64Half ToPremultiplied()
        {
            // Multiplies in double and rounds to Half once per channel, instead of rounding
            // intermediate Half products. For example, R = 0.5 and A = 0.5 give R' = 0.25. Alpha
            // is copied unchanged, and channels are not clamped, so values outside 0..1 carry
            // through.
            var aValue = (double)this.A;
            return new((Half)((double)this.R * aValue), (Half)((double)this.G * aValue), (Half)((double)this.B * aValue), this.A);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <remarks>
        /// The exact format of the returned value is intentionally unspecified and is
        /// subject to change in future releases. It is only intended to provide a human
        /// readable string representation that might be useful when debugging.
        /// </remarks>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override readonly string ToString()
        {
            var cultureInfo = CultureInfo.InvariantCulture;
            // Invariant culture keeps '.' as the decimal separator whatever the current culture
            // is. The output is the four channels separated by ", ".
            return string.Create(cultureInfo, $"{R}, {G}, {B}, {A}");
        }

        /// <summary>
        /// Parses a <see cref="ColorRgba64Half"/> from a span.
        /// </summary>
        /// <param name="s">The span to parse.</param>
        /// <returns>The converted color.</returns>
        /// <exception cref="FormatException">s is not in the correct format.</exception>
        public static ColorRgba64Half Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out var result))
            {
                // The message echoes the whole input text.
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgba64Half)}.");
            }

            return result;
        }

        /// <summary>
        /// Parses a <see cref="ColorRgba64Half"/> from a string.
        /// </summary>
        /// <param name="s">The string to parse.</param>
        /// <returns>The converted color.</returns>
        /// <exception cref="FormatException">s is not in the correct format.</exception>
        public static ColorRgba64Half Parse(string s)
        {
            // A null string becomes an empty span here, so Parse(null) throws FormatException
            // rather than ArgumentNullException.
            return Parse(s.AsSpan());
        }

        /// <summary>
        /// Tries to convert a string to a <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <param name="s">The span to parse.</param>
        /// <param name="result">If the operation was successful, the converted color.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public static bool TryParse(
            ReadOnlySpan<char> s,
            [MaybeNullWhen(false)] out ColorRgba64Half result)
        {
            // Empty input fails before any tokenizing is done, and result is left as all zeroes.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            // Needs four Half tokens in R, G, B, A order. The chain stops at the first token that
            // fails, and result is then left as default.
            var th = new TokenizerHelper(s, null);
            if (th.TryParseNextToken<Half>(null, out var r)
                && th.TryParseNextToken<Half>(null, out var g)
                && th.TryParseNextToken<Half>(null, out var b)
                && th.TryParseNextToken<Half>(null, out var a))
            {
                result = new ColorRgba64Half(r, g, b, a);
                return true;
            }
            else
            {
                result = default;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert a string to a <see cref="ColorRgba64Half"/>.
        /// </summary>
        /// <param name="s">The string to parse.</param>
        /// <param name="result">If the operation was successful, the converted color.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public static bool TryParse(
            string s,
            [MaybeNullWhen(false)] out ColorRgba64Half result)
        {
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The format provider is ignored here. Parsing always goes through the provider-free
        /// overload.
        /// </summary>
        static ColorRgba64Half ISpanParsable<ColorRgba64Half>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        /// <summary>
        /// The provider is ignored here as well, the same as in the Parse overload.
        /// </summary>
        static bool ISpanParsable<ColorRgba64Half>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, [MaybeNullWhen(false)] out ColorRgba64Half result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorRgba64Half>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out ColorRgba64Half result)
        {
            // The null-forgiving operator only silences the nullability analysis. A null string
            // turns into an empty span through AsSpan, so TryParse returns false rather than
            // throwing.
            return TryParse(s!, out result);
        }

        static ColorRgba64Half IParsable<ColorRgba64Half>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        /// <summary>
        /// These four values must agree with the field layout: 4 channels × 16 bits = 64 bits = 8
        /// bytes.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 64;

        readonly int INaturalPixelInfo.BytesPerPixel => 8;

        readonly int IPixelInfo.ChannelCount => 4;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgba64Half;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;

        readonly bool IPixelInfo.SupportsTransparency => true;

        readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Rgba;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
