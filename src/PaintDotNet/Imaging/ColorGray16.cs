using PaintDotNet.Numerics;
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using AnySpanParse = System.ReadOnlySpan<char>;
using AnySpanFormat = System.Span<char>;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Defines a grayscale pixel with 16-bit unsigned intensity.
    /// </summary>
    /// <seealso cref="PixelFormats.Gray16"/>
    [Serializable]
    public struct ColorGray16
        : INaturalPixelInfo<ColorGray16>,
          IEquatable<ColorGray16>,
          ISpanParsable<ColorGray16>
    {
        /// <summary>
        /// The whole pixel is this one field, which keeps the struct at the 2 bytes that
        /// BytesPerPixel reports for Gray16.
        /// </summary>
        internal ushort intensity;

        /// <summary>
        /// Gets a <see cref="ColorGray16"/> value that is white.
        /// </summary>
        public static ColorGray16 White
        {
            // White is the largest intensity, 65535.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new ColorGray16(ushort.MaxValue);
        }

        /// <summary>
        /// Gets a <see cref="ColorGray16"/> value that is black.
        /// </summary>
        public static ColorGray16 Black
        {
            // The default value has intensity 0, which is black, so zero-initialized pixel buffers
            // start out black.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the intensity of the current <see cref="ColorGray16"/>.
        /// </summary>
        public ushort Intensity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.intensity;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.intensity = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorGray16"/> struct.
        /// </summary>
        /// <param name="intensity">
        /// The intensity value for this instance.
        /// </param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorGray16(ushort intensity)
        {
            this.intensity = intensity;
        }

        /// <summary>
        /// Converts the specified <see cref="ushort"/> value. to a
        /// <see cref="ColorGray16"/> value.
        /// </summary>
        /// <param name="intensity">
        /// The intensity value for the new <see cref="ColorGray16"/>.
        /// </param>
        /// <returns>
        /// The <see cref="ColorGray16"/> that this cast operator
        /// expressly represents.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorGray16(ushort intensity)
        {
            return new ColorGray16(intensity);
        }

        /// <summary>
        /// Converts the specified <see cref="ColorGray16"/> value to a
        /// <see cref="ushort"/> value.
        /// </summary>
        /// <param name="color">
        /// The <see cref="ColorGray16"/> value to convert.
        /// </param>
        /// <returns>
        /// The <see cref="ushort"/> value that this cast operator
        /// expressly represents.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ushort(ColorGray16 color)
        {
            return color.Intensity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorGray16(ColorGray8 color)
        {
            // Widening from 8-bit gray goes through ColorComponentUtil, so implicit conversions
            // from ColorGray8 all share the same 8-to-16 mapping.
            return new ColorGray16(ColorComponentUtil.Convert8UTo16U(color.Intensity));
        }

        /// <summary>
        /// Indicates whether the specified <see cref="ColorGray16"/> is equal
        /// to the current instance.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="ColorGray16"/> to compare with the current
        /// instance.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if <paramref name="other"/> is equal to the
        /// current instance; otherwise, <see langword="false"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorGray16 other)
        {
            return this == other;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            // Boxed comparisons go through EquatableUtil, so they follow the same intensity rule
            // as the == operator.
            return EquatableUtil.Equals(this, obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorGray16 a, ColorGray16 b)
        {
            // Equality depends only on the intensity, and GetHashCode hashes that same field, so
            // equal values always have equal hashes.
            return a.intensity == b.intensity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorGray16 a, ColorGray16 b)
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
            // Formatting uses the invariant culture so the output round-trips through Parse. For
            // example, White formats as "65535" and Parse("65535") gives White again.
            return this.intensity.ToString(CultureInfo.InvariantCulture);
        }

        public static ColorGray16 Parse(AnySpanParse s)
        {
            if (!TryParse(s, out var result))
            {
                // Parse and TryParse accept exactly the same inputs, so this throws only where
                // TryParse returns false. The message repeats the raw input so callers can tell
                // which text was rejected.
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorGray16)}.");
            }

            return result;
        }

        public static ColorGray16 Parse(string s)
        {
            return Parse(s.AsSpan());
        }

        public static bool TryParse(AnySpanParse s, [MaybeNullWhen(false)] out ColorGray16 result)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, but any value
            // outside 0..65535 fails instead of wrapping. For example, "65536" and "-1" are
            // rejected.
            if (ushort.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intensity))
            {
                result = new ColorGray16(intensity);
                return true;
            }
            else
            {
                result = default;
                return false;
            }
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorGray16 result)
        {
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The format provider is ignored on purpose. Parsing always uses the invariant culture, so
        /// the same text gives the same intensity on every machine.
        /// </summary>
        static ColorGray16 ISpanParsable<ColorGray16>.Parse(AnySpanParse s, IFormatProvider? provider) => Parse(s);

        static bool ISpanParsable<ColorGray16>.TryParse(AnySpanParse s, IFormatProvider? provider, out ColorGray16 result) => TryParse(s, out result);

        /// <summary>
        /// The null-forgiving operator only quiets the compiler. A null string becomes an empty
        /// span through AsSpan, which ushort.TryParse rejects, so null yields false instead of an
        /// exception.
        /// </summary>
        static bool IParsable<ColorGray16>.TryParse(string? s, IFormatProvider? provider, out ColorGray16 result) => TryParse(s!, out result);

        static ColorGray16 IParsable<ColorGray16>.Parse(string s, IFormatProvider? provider) => Parse(s);

        /// <summary>
        /// These counts must match PixelFormats.Gray16: one unsigned 16-bit channel with no alpha,
        /// so SupportsTransparency is false.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 16;

        readonly int INaturalPixelInfo.BytesPerPixel => 2;

        readonly int IPixelInfo.ChannelCount => 1;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Gray16;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

        readonly bool IPixelInfo.SupportsTransparency => false;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
