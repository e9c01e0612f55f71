using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// A color model with a 16-bit floating point intensity channel.
    /// </summary>
    public struct ColorGray16Half
        : INaturalPixelInfo<ColorGray16Half>
        , ISpanParsable<ColorGray16Half>
        , IParsable<ColorGray16Half>
    {
        /// <summary>
        /// The only field, so the struct takes up the two bytes of a Half, which is the size
        /// BytesPerPixel reports.
        /// </summary>
        internal Half intensity;

        /// <summary>
        /// Gets a color model that is completely luminous.
        /// </summary>
        public static ColorGray16Half White
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(Half.One);
        }

        /// <summary>
        /// Gets a color model that has no luminance.
        /// </summary>
        public static ColorGray16Half Black
        {
            // The default is a positive-zero Half, so an unset pixel reads as black.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the intensity.
        /// </summary>
        public Half Intensity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.intensity;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.intensity = value;
        }

        /// <summary>
        /// Initializes an instance of <see cref="ColorGray16Half"/>
        /// with the given intensity value.
        /// </summary>
        /// <param name="intensity">The intensity value for the created instance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorGray16Half(Half intensity)
        {
            this.intensity = intensity;
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="ColorGray16Half"/>,
        /// producing the same numeric result and without loss.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorGray16Half(ColorGray8 color)
        {
            return new ColorGray16Half(ColorComponentUtil.Convert8UTo16F(color.Intensity));
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="ColorGray16Half"/>,
        /// producing the same numeric result but possibly with loss of precision.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorGray16Half(ColorGray16 color)
        {
            // Explicit because this conversion can merge levels. Half has only 31744 non-negative
            // finite values, fewer than the 65536 levels of a 16-bit channel.
            return new ColorGray16Half(ColorComponentUtil.Convert16UTo16F(color.Intensity));
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="ColorGray16Half"/>,
        /// producing the same numeric result but possibly with loss of precision.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorGray16Half(ColorGray32Float color)
        {
            // The float is rounded to the nearest Half, and magnitudes beyond 65504 become
            // infinity.
            return new ColorGray16Half((Half)color.Intensity);
        }

        /// <summary>
        /// Converts <paramref name="intensity"/> to <see cref="ColorGray16Half"/>,
        /// producing the same numeric result.
        /// </summary>
        /// <param name="intensity">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorGray16Half(Half intensity)
        {
            return new ColorGray16Half(intensity);
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="Half"/>,
        /// producing the same numeric result.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Half(ColorGray16Half color)
        {
            return color.Intensity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorGray16Half other)
        {
            // Half.Equals treats NaN as equal to itself, so a NaN pixel can still be found in
            // hashed collections. The == operator follows IEEE rules and reports NaN unequal to
            // everything.
            return this.intensity.Equals(other.intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return this.Equals<ColorGray16Half, object?>(obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorGray16Half a, ColorGray16Half b)
        {
            return a.intensity == b.intensity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorGray16Half a, ColorGray16Half b)
        {
            return !(a == b);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Uses Half's own hash so that values equal under Equals also hash alike.
            return this.intensity.GetHashCode();
        }

        public override readonly string ToString()
        {
            // The invariant culture keeps the decimal separator a period on every locale, so the
            // text parses back through Parse.
            return this.intensity.ToString(CultureInfo.InvariantCulture);
        }

        public static ColorGray16Half Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out ColorGray16Half result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorGray16Half)}.");
            }

            return result;
        }

        public static ColorGray16Half Parse(string s)
        {
            // A null string becomes an empty span, so null gives a FormatException rather than an
            // ArgumentNullException.
            return Parse(s.AsSpan());
        }

        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorGray16Half result)
        {
            // Accepts surrounding whitespace, a sign, a decimal point, an exponent and comma group
            // separators, as in "1,000.5". Text too large for Half parses as infinity instead of
            // failing.
            if (Half.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Half h16))
            {
                result = new ColorGray16Half(h16);
                return true;
            }

            // On failure the result is Black.
            result = default;
            return false;
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorGray16Half result)
        {
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The provider is ignored here and in the other interface members, so text is always read
        /// with the invariant culture.
        /// </summary>
        static ColorGray16Half ISpanParsable<ColorGray16Half>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorGray16Half>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorGray16Half result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorGray16Half>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorGray16Half result)
        {
            return TryParse(s, out result);
        }

        static ColorGray16Half IParsable<ColorGray16Half>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        /// <summary>
        /// These values must agree with the struct's size and with PixelFormats.Gray16Half: one
        /// channel, 16 bits, two bytes, no alpha.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 16;
        readonly int INaturalPixelInfo.BytesPerPixel => 2;
        readonly int IPixelInfo.ChannelCount => 1;
        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Gray16Half;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;
        readonly bool IPixelInfo.SupportsTransparency => false;
        readonly void IInternalImpl.InternalImplementationOnly() { }
    }
}
