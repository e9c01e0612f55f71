using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// A component model with a single 32-bit floating point intensity channel.
    /// </summary>
    [Serializable]
    public struct ColorGray32Float
        : INaturalPixelInfo<ColorGray32Float>
        , ISpanParsable<ColorGray32Float>
        , IParsable<ColorGray32Float>
    {
        /// <summary>
        /// The only field, so the struct takes up four bytes, which is the size BytesPerPixel
        /// reports.
        /// </summary>
        internal float intensity;

        /// <summary>
        /// Gets a color model that is completely luminous.
        /// </summary>
        public static ColorGray32Float White
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(1);
        }

        /// <summary>
        /// Gets a color model that has no luminance.
        /// </summary>
        public static ColorGray32Float Black
        {
            // The default is 0.0f, so an unset pixel reads as black.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the intensity.
        /// </summary>
        public float Intensity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.intensity;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.intensity = value;
        }

        /// <summary>
        /// Initializes an instance of <see cref="ColorGray32Float"/>
        /// with the given intensity value.
        /// </summary>
        /// <param name="intensity">The intensity value for the created instance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorGray32Float(float intensity)
        {
            this.intensity = intensity;
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="ColorGray32Float"/>,
        /// producing the same numeric result and without loss.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorGray32Float(ColorGray8 color)
        {
            return new ColorGray32Float(ColorComponentUtil.Convert8UTo32F(color.Intensity));
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="ColorGray32Float"/>,
        /// producing the same numeric result and without loss.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorGray32Float(ColorGray16 color)
        {
            // Implicit is fitting here because a float's 24-bit significand has room to keep all
            // 65536 levels of a 16-bit channel distinct.
            return new ColorGray32Float(ColorComponentUtil.Convert16UTo32F(color.Intensity));
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="ColorGray32Float"/>,
        /// producing the same numeric result and without loss.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorGray32Float(ColorGray16Half color)
        {
            // This conversion is exact, because every Half value, infinities and NaN included, has
            // a float representation.
            return new ColorGray32Float((float)color.Intensity);
        }

        /// <summary>
        /// Converts <paramref name="intensity"/> to <see cref="ColorGray32Float"/>,
        /// producing the same numeric result.
        /// </summary>
        /// <param name="intensity">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorGray32Float(float intensity)
        {
            return new ColorGray32Float(intensity);
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="float"/>,
        /// producing the same numeric result.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator float(ColorGray32Float color)
        {
            return color.Intensity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorGray32Float other)
        {
            // float.Equals treats NaN as equal to itself, so hashed lookups still find NaN pixels.
            // The == operator follows IEEE rules, where NaN is unequal to everything, itself
            // included.
            return this.intensity.Equals(other.intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return this.Equals<ColorGray32Float, object?>(obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorGray32Float a, ColorGray32Float b)
        {
            return a.intensity == b.intensity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorGray32Float a, ColorGray32Float b)
        {
            return !(a == b);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Uses float's own hash so that values equal under Equals also hash alike.
            return this.intensity.GetHashCode();
        }

        public override readonly string ToString()
        {
            // The invariant culture keeps a period as the decimal separator, and float formatting
            // gives the shortest text that parses back to the same value. ToString and Parse
            // therefore round-trip; for example, 0.1f prints as "0.1".
            return this.intensity.ToString(CultureInfo.InvariantCulture);
        }

        public static ColorGray32Float Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out ColorGray32Float result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorGray32Float)}.");
            }

            return result;
        }

        public static ColorGray32Float Parse(string s)
        {
            // A null string becomes an empty span, so null gives a FormatException rather than an
            // ArgumentNullException.
            return Parse(s.AsSpan());
        }

        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorGray32Float result)
        {
            // Accepts whitespace, a sign, a decimal point, an exponent and comma group separators.
            // Text beyond float range, such as "1e39", parses as infinity instead of failing.
            if (float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float r))
            {
                result = new ColorGray32Float(r);
                return true;
            }

            // On failure the result is Black.
            result = default;
            return false;
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorGray32Float result)
        {
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The provider is ignored in these interface members, so parsing always uses the invariant
        /// culture.
        /// </summary>
        static ColorGray32Float ISpanParsable<ColorGray32Float>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorGray32Float>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorGray32Float result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorGray32Float>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorGray32Float result)
        {
            return TryParse(s, out result);
        }

        static ColorGray32Float IParsable<ColorGray32Float>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        /// <summary>
        /// These values must agree with the struct's size and with PixelFormats.Gray32Float: one
        /// 32-bit float channel, four bytes, no alpha.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 32;
        readonly int INaturalPixelInfo.BytesPerPixel => 4;
        readonly int IPixelInfo.ChannelCount => 1;
        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Gray32Float;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;
        readonly bool IPixelInfo.SupportsTransparency => false;
        readonly void IInternalImpl.InternalImplementationOnly() { }
    }
}
