using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Markup;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// A 96-bit color value where each channel is a 32-bit single-precision floating-point value.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 12)]
    public struct ColorRgb96Float
        : INaturalPixelInfo<ColorRgb96Float>,
        INaturalPixelInfo,
        IPixelInfo,
        IInternalImpl,
        IEquatable<ColorRgb96Float>,
        ISpanParsable<ColorRgb96Float>,
        IParsable<ColorRgb96Float>
    {
        /// <summary>
        /// The value of the red channel, on [0,1].
        /// </summary>
        internal float r;

        /// <summary>
        /// The value of the green channel, on [0,1].
        /// </summary>
        internal float g;

        /// <summary>
        /// The value of the blue channel, on [0,1].
        /// </summary>
        internal float b;

        /// <summary>
        /// Gets or sets the value of the red channel.
        /// </summary>
        /// <remarks>
        /// SDR values are on [0,1].
        /// </remarks>
        public float R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.r;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.r = value;
        }

        /// <summary>
        /// Gets or sets the value of the green channel.
        /// </summary>
        /// <remarks>
        /// SDR values are on [0,1].
        /// </remarks>
        public float G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.g;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.g = value;
        }

        /// <summary>
        /// Gets or sets the value of the blue channel.
        /// </summary>
        /// <remarks>
        /// SDR values are on [0,1].
        /// </remarks>
        public float B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.b;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.b = value;
        }

        /// <summary>
        /// Accesses a channel (indexed as 0, 1, or 2) and returns a reference to it.
        /// </summary>
        /// <param name="index">The channel index. Must be 0, 1, or 2.</param>
        /// <remarks>
        /// 0, 1, and 2 correspond to R, G, and B, respectively.
        /// </remarks>
        public unsafe float this[int index]
        {
            // The indexer reads the struct as three consecutive floats. It depends on the
            // sequential 12-byte layout putting r, g and b at offsets 0, 4 and 8, so the fields
            // must not be reordered. The cast span has length 3, so an index outside 0 to 2 throws
            // IndexOutOfRangeException instead of reading past the struct.
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgb96Float, float>()[index];
            // Writing through the span changes this instance directly. Reordering or adding fields
            // would silently change which channel an index writes to.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgb96Float, float>()[index] = value;
        }

        /// <summary>
        /// Gets a (color space independent) measure of intensity for the current value.
        /// </summary>
        public readonly float Intensity
        {
            // The weights add up to 1.0, so a gray (x, x, x) gives exactly x. Pure red gives
            // 0.299, pure green 0.587 and pure blue 0.114. Channels outside [0,1] are not clamped,
            // so the result can fall outside [0,1] too.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (0.114f * this.B) + (0.587f * this.G) + (0.299f * this.R);
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb96Float"/> struct with specified channel values.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <remarks>
        /// The channels are on [0,1].
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb96Float(float r, float g, float b)
        {
            // Values are stored as given, with no clamping. HDR values above 1, negative values
            // and NaN all pass through unchanged.
            this.r = r;
            this.g = g;
            this.b = b;
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Converts an <see cref="ColorHsv96Float"/> to an <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="hsv"></param>
        /// <returns>The equivalent RGB color.</returns>
        public static ColorRgb96Float FromHsv(ColorHsv96Float hsv)
        {
            return hsv.ToRgb();
        }

        /// <summary>
        /// Computes a color in HSV (also known as HSB).
        /// </summary>
        /// <returns>An HSV color.</returns>
        public readonly ColorHsv96Float ToHsv()
        {
            float minRgb = MathUtil.Min(this.R, this.G, this.B);
            float maxRgb = MathUtil.Max(this.R, this.G, this.B);

            float v = maxRgb;
            float c = maxRgb - minRgb;
            float s;
            float h;

            // Black (max 0) and grays (c 0) have no defined hue. Both get hue and saturation 0,
            // which also avoids dividing by zero on the next lines.
            if (maxRgb == 0 || c == 0)
            {
                s = 0;
                h = 0;
            }
            else
            {
                s = c / maxRgb;

                // The order of these tests decides ties. When red equals the maximum, the red
                // formula is used even if green or blue ties with it. When only green and blue
                // tie, the green formula is used.
                if (this.R == maxRgb)
                {
                    // For channels in [0,1], each branch covers one 60-degree sector around its
                    // primary color. Red is centered at 0, green at 2 (120 degrees) and blue at 4
                    // (240 degrees), in units of 60 degrees.
                    h = (this.G - this.B) / c;
                }
                else if (this.G == maxRgb)
                {
                    h = 2 + (this.B - this.R) / c;
                }
                else
                {
                    h = 4 + (this.R - this.G) / c;
                }
            }

            // This converts sector units to degrees. The gray and black case stays at 0.
            h *= 60;

            // Only the red branch can go negative. The other two branches stay at 1 or above,
            // because |B - R| and |R - G| never exceed c. The lowest value is -60 degrees, so one
            // addition of 360 is enough to bring the hue into the range 0 to 360.
            if (h < 0)
            {
                h += 360;
            }

            // Hue is returned in degrees, and saturation and value are scaled to percent. For
            // example, (1, 0.5, 0) has max 1, min 0 and c 1, so the hue is 0.5 * 60 = 30 and the
            // result is (30, 100, 100).
            return new ColorHsv96Float(h, s * 100, v * 100);
        }

        #endregion

        #region Equality/comparison

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgb96Float other)
        {
            // float.Equals treats NaN as equal to NaN, so a color with NaN channels equals itself
            // here and can be found as a dictionary key. The == operator does not treat NaN that
            // way. GetHashCode uses the same per-channel float hashes, which keeps it consistent
            // with this method, not with ==.
            return this.r.Equals(other.r)
                && this.g.Equals(other.g)
                && this.b.Equals(other.b);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
            EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Determines whether two values are equal.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns>true if <paramref name="lhs"/> and <paramref name="rhs"/> are equal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgb96Float lhs, ColorRgb96Float rhs)
        {
            // This uses IEEE comparison, so any NaN channel makes == false and != true, even for a
            // copy of the same value. It can disagree with Equals(ColorRgb96Float).
            return lhs.r == rhs.r
                && lhs.g == rhs.g
                && lhs.b == rhs.b;
        }

        /// <summary>
        /// Determines whether two values are unequal.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns>true if <paramref name="lhs"/> and <paramref name="rhs"/> are unequal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgb96Float lhs, ColorRgb96Float rhs) =>
            !(lhs == rhs);

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() =>
            HashCodeUtil.CombineHashCodes(this.r.GetHashCode(), this.g.GetHashCode(), this.b.GetHashCode());

        #endregion

        #region Explicit numerics interop

        /// <summary>
        /// Converts a color to a vector.
        /// </summary>
        /// <param name="color">The color to convert to a vector.</param>
        /// <returns>A vector representing the specified color.</returns>
        /// <remarks>
        /// This is an explicit opt-in since <see cref="ColorRgb96Float"/> and <see cref="System.Numerics.Vector3"/> are different kinds of values.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3(ColorRgb96Float color) => Unsafe.BitCast<ColorRgb96Float, Vector3>(color);

        /// <summary>
        /// Converts a color to a float3 vector.
        /// </summary>
        /// <param name="color">The color to convert to a vector.</param>
        /// <returns>A vector representing the specified color.</returns>
        /// <remarks>
        /// This is an explicit opt-in since <see cref="ColorRgb96Float"/> and <see cref="PaintDotNet.Rendering.Vector3Float"/> are different kinds of values.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3Float(ColorRgb96Float color) => Unsafe.BitCast<ColorRgb96Float, Vector3Float>(color);

        /// <summary>
        /// Interprets a vector as a color.
        /// </summary>
        /// <param name="vector">The vector to use as the RGB channels.</param>
        /// <returns>A red-green-blue color using the values from the specified vector.</returns>
        /// <remarks>
        /// This is an explicit opt-in since <see cref="ColorRgb96Float"/> and <see cref="System.Numerics.Vector3"/> are different kinds of values.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb96Float(Vector3 vector) => Unsafe.BitCast<Vector3, ColorRgb96Float>(vector);

        /// <summary>
        /// Interprets a vector as a color.
        /// </summary>
        /// <param name="vector">The vector to use as the RGB channels.</param>
        /// <returns>A red-green-blue color using the values from the specified vector.</returns>
        /// <remarks>
        /// This is an explicit opt-in since <see cref="ColorRgb96Float"/> and <see cref="PaintDotNet.Rendering.Vector3Float"/> are different kinds of values.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb96Float(Vector3Float vector) => Unsafe.BitCast<Vector3Float, ColorRgb96Float>(vector);

        #endregion

        #region Other conversions

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorGray8"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorGray8 color) => new(
            r: ColorComponentUtil.Convert8UTo32F(color.Intensity),
            g: ColorComponentUtil.Convert8UTo32F(color.Intensity),
            b: ColorComponentUtil.Convert8UTo32F(color.Intensity));

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorGray16"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorGray16 color) => new(
            r: ColorComponentUtil.Convert16UTo32F(color.Intensity),
            g: ColorComponentUtil.Convert16UTo32F(color.Intensity),
            b: ColorComponentUtil.Convert16UTo32F(color.Intensity));

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorGray16Half"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorGray16Half color) => new(
            r: (float)color.Intensity,
            g: (float)color.Intensity,
            b: (float)color.Intensity);

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorGray32Float"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorGray32Float color) => new(
            r: color.Intensity,
            g: color.Intensity,
            b: color.Intensity);

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorBgr24"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorBgr24 color) =>
            new(ColorComponentUtil.Convert8UTo32F(color.R), ColorComponentUtil.Convert8UTo32F(color.G), ColorComponentUtil.Convert8UTo32F(color.B));

        /// <summary>
        /// Performs an explicit conversion from a <see cref="ColorBgr32"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb96Float(ColorBgr32 color) =>
            new(ColorComponentUtil.Convert8UTo32F(color.R), ColorComponentUtil.Convert8UTo32F(color.G), ColorComponentUtil.Convert8UTo32F(color.B));

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorBgr48"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorBgr48 color) =>
            new(ColorComponentUtil.Convert16UTo32F(color.R), ColorComponentUtil.Convert16UTo32F(color.G), ColorComponentUtil.Convert16UTo32F(color.B));

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorRgb24"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorRgb24 color) =>
            new(ColorComponentUtil.Convert8UTo32F(color.R), ColorComponentUtil.Convert8UTo32F(color.G), ColorComponentUtil.Convert8UTo32F(color.B));

        /// <summary>
        /// Performs an explicit conversion from a <see cref="ColorRgb32"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb96Float(ColorRgb32 color) =>
            new(ColorComponentUtil.Convert8UTo32F(color.R), ColorComponentUtil.Convert8UTo32F(color.G), ColorComponentUtil.Convert8UTo32F(color.B));

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorRgb48"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorRgb48 color) =>
            new(ColorComponentUtil.Convert16UTo32F(color.R), ColorComponentUtil.Convert16UTo32F(color.G), ColorComponentUtil.Convert16UTo32F(color.B));

        /// <summary>
        /// Performs an implicit conversion from a <see cref="ColorRgb48Half"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorRgb48Half color) =>
            new((float)color.R, (float)color.G, (float)color.B);

        /// <summary>
        /// Performs an explicit conversion from a <see cref="ColorRgb64Half"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb96Float(ColorRgb64Half color) =>
            new((float)color.R, (float)color.G, (float)color.B);

        /// <summary>
        /// Performs an explicit conversion from a <see cref="ColorRgb128Float"/> to a <see cref="ColorRgb96Float"/>.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>
        /// The converted color.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb96Float(ColorRgb128Float color) =>
            color.Rgb;

        #endregion

        #region Formatting

        /// <inheritdoc/>
        public override readonly string ToString()
        {
            // Formatting uses the invariant culture, so '.' is always the decimal separator. A
            // culture that uses ',' for decimals would otherwise make the output unclear against
            // the ", " between channels. For example, (1, 0.5, 0) is written as "1, 0.5, 0".
            IFormatProvider invCulture = CultureInfo.InvariantCulture;
            return string.Create(invCulture,
                $"{this.R}, {this.G}, {this.B}");
        }

        #endregion

        #region ISpanParsable/IParsable

        /// <summary>
        /// Parses the provided input as a value of this type.
        /// </summary>
        /// <param name="s">The input to parse.</param>
        /// <returns>The parsing result.</returns>
        public static ColorRgb96Float Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out ColorRgb96Float result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb96Float)}.");
            }

            return result;
        }

        /// <summary>Parses a string into a value.</summary>
        /// <param name="s">The string to parse.</param>
        /// <returns>The result of parsing <paramref name="s"/>.</returns>
        public static ColorRgb96Float Parse(string s) =>
            Parse(s.AsSpan());

        /// <inheritdoc/>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb96Float result)
        {
            // A null string passed through the string overloads becomes an empty span from AsSpan.
            // It fails here, so Parse throws FormatException for it rather than
            // ArgumentNullException.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            TokenizerHelper tokenizer = new(s, null);

            // The three reads are chained with &&, so parsing stops at the first token that fails
            // and the method returns false. Only three values are read, and nothing here looks at
            // input after the third.
            if (tokenizer.TryParseNextToken<float>(null, out float r)
                && tokenizer.TryParseNextToken<float>(null, out float g)
                && tokenizer.TryParseNextToken<float>(null, out float b))
            {
                result = new ColorRgb96Float(r, g, b);
                return true;
            }

            // On failure the result is default, which is (0, 0, 0), so callers must check the
            // return value rather than the color.
            result = default;
            return false;
        }

        /// <inheritdoc/>
        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgb96Float result) =>
            TryParse(s.AsSpan(), out result);

        /// <inheritdoc/>
        static ColorRgb96Float ISpanParsable<ColorRgb96Float>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) =>
            Parse(s);

        /// <inheritdoc/>
        static bool ISpanParsable<ColorRgb96Float>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb96Float result) =>
            TryParse(s, out result);

        /// <inheritdoc/>
        static bool IParsable<ColorRgb96Float>.TryParse(string s, IFormatProvider? provider, out ColorRgb96Float result) =>
            TryParse(s, out result);

        /// <inheritdoc/>
        static ColorRgb96Float IParsable<ColorRgb96Float>.Parse(string s, IFormatProvider? provider) =>
            Parse(s);

        #endregion

        #region I*PixelInfo

        /// <summary>
        /// These values must agree with the StructLayout above: three 4-byte floats make 12 bytes,
        /// which is 96 bits. Changing the fields means updating BitsPerPixel, BytesPerPixel and
        /// ChannelCount together.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 96;

        readonly int INaturalPixelInfo.BytesPerPixel => 12;

        readonly int IPixelInfo.ChannelCount => 3;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb96Float;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;

        /// <summary>
        /// There is no alpha channel, which is why conversions from the 32-bit and 64-bit formats
        /// with alpha are explicit and drop alpha.
        /// </summary>
        readonly bool IPixelInfo.SupportsTransparency => false;

        #endregion

        #region IInternalImpl

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }

        #endregion
    }
}
