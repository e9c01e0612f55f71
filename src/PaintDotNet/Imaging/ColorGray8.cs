using System.Runtime.InteropServices;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Drawing;
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// A component model with a single 8-bit unsigned integer intensity channel.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ColorGray8
        : INaturalPixelInfo<ColorGray8>
        , ISpanParsable<ColorGray8>
        , IParsable<ColorGray8>
    {
        /// <summary>
        /// With sequential layout and Pack = 1, the struct is exactly this one byte, which matches
        /// BytesPerPixel.
        /// </summary>
        internal byte intensity;

        /// <summary>
        /// Gets a color model that is completely luminous.
        /// </summary>
        public static ColorGray8 White
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(byte.MaxValue);
        }

        /// <summary>
        /// Gets a color model that has no luminance.
        /// </summary>
        public static ColorGray8 Black
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the intensity.
        /// </summary>
        public byte Intensity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.intensity;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.intensity = value;
        }

        /// <summary>
        /// Initializes an instance of <see cref="ColorGray8"/>
        /// with the given intensity value.
        /// </summary>
        /// <param name="intensity">The intensity value for the created instance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorGray8(byte intensity)
        {
            this.intensity = intensity;
        }

        /// <summary>
        /// Converts <paramref name="intensity"/> to <see cref="ColorGray8"/>,
        /// producing the same numeric result.
        /// </summary>
        /// <param name="intensity">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorGray8(byte intensity)
        {
            return new ColorGray8(intensity);
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="byte"/>,
        /// producing the same numeric result.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator byte(ColorGray8 color)
        {
            return color.Intensity;
        }

        /// <summary>
        /// Converts <paramref name="color"/> to <see cref="System.Drawing.Color"/>,
        /// producing the same numeric result.
        /// </summary>
        /// <param name="color">The value to convert.</param>
        /// <returns>The converted value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator System.Drawing.Color(ColorGray8 color)
        {
            // Copies the level into red, green and blue. This FromArgb overload sets alpha to 255,
            // so 128 becomes an opaque (128, 128, 128) gray.
            return System.Drawing.Color.FromArgb(color.intensity, color.intensity, color.intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorGray8 other)
        {
            // A byte has no NaN, so Equals can defer to == and the two always agree, unlike the
            // floating point types.
            return this == other;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return this.Equals<ColorGray8, object?>(obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorGray8 a, ColorGray8 b)
        {
            return a.intensity == b.intensity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorGray8 a, ColorGray8 b)
        {
            return !(a == b);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            return this.intensity.GetHashCode();
        }

        public override readonly string ToString()
        {
            return this.intensity.ToString(CultureInfo.InvariantCulture);
        }

        public static ColorGray8 Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out ColorGray8 result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorGray8)}.");
            }

            return result;
        }

        public static ColorGray8 Parse(string s)
        {
            // A null string becomes an empty span, so null gives a FormatException rather than an
            // ArgumentNullException.
            return Parse(s.AsSpan());
        }

        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorGray8 result)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign but no decimal
            // point or group separators, so "1.0" and "1,000" fail. Values outside 0 to 255, such
            // as "256" or "-1", also fail rather than wrap.
            if (byte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte b))
            {
                result = new ColorGray8(b);
                return true;
            }

            // On failure the result is Black.
            result = default;
            return false;
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorGray8 result)
        {
            // A null string reads as an empty span and returns false.
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The provider is ignored in these interface members, so parsing always uses the invariant
        /// culture.
        /// </summary>
        static ColorGray8 ISpanParsable<ColorGray8>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorGray8>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorGray8 result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorGray8>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorGray8 result)
        {
            return TryParse(s, out result);
        }

        static ColorGray8 IParsable<ColorGray8>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        /// <summary>
        /// These values must agree with the one-byte layout and with PixelFormats.Gray8: a single
        /// unsigned 8-bit channel, no alpha.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 8;
        readonly int INaturalPixelInfo.BytesPerPixel => 1;
        readonly int IPixelInfo.ChannelCount => 1;
        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Gray8;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;
        readonly bool IPixelInfo.SupportsTransparency => false;
        readonly void IInternalImpl.InternalImplementationOnly() { }
    }
}
