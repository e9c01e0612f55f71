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
    /// Represents a color using 48-bit Rgb + 16-bit X color (X stands for "unused/ignored").
    /// This structure is layout-compatible with <see cref="ColorRgba64" />.
    /// It defines an explicit conversion from ColorRgba64.
    /// </summary>
    [Serializable]
    public struct ColorRgb64
        : INaturalPixelInfo<ColorRgb64>,
          ISpanParsable<ColorRgb64>,
          IEquatable<ColorRgb64>
    {
        private ulong rgbx;

        /// <summary>
        /// Gets or sets the Red component of this ColorRgb64.
        /// </summary>
        public ushort R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent0(rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => rgbx = ColorComponentUtil.SetComponent0(rgbx, value);
        }
        /// <summary>
        /// Gets or sets the Green component of this ColorRgb64.
        /// </summary>
        public ushort G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent1(rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => rgbx = ColorComponentUtil.SetComponent1(rgbx, value);
        }
        /// <summary>
        /// Gets or sets the Blue component of this ColorRgb64.
        /// </summary>
        public ushort B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent2(rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => rgbx = ColorComponentUtil.SetComponent2(rgbx, value);
        }
        /// <summary>
        /// Gets or sets the unused (i.e. ignored) component of this ColorRgb64.
        /// </summary>
        public ushort X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent3(rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => rgbx = ColorComponentUtil.SetComponent3(rgbx, value);
        }

        /// <summary>
        /// Gets or sets the packed RGBX value.
        /// The X bits are the most significant bits.
        /// </summary>
        public ulong Rgbx
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => rgbx;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => rgbx = value;
        }

        /// <summary>
        /// Gets the RGB color as a 48-bit color value having the same layout as <see cref="ColorRgb48"/>.
        /// </summary>
        public readonly ColorRgb48 Rgb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ColorRgb48.FromInt48(((long)Rgbx) & 0x0000_FFFF_FFFF_FFFFL);
        }

        /// <summary>
        /// Allows reading or writing the individual components of this color by index.
        /// That is, index=0 is equivalent to reading/writing to <see cref="R"/>,
        /// index=1 is equivalent to reading/writing to <see cref="G"/>, index=2 is equivalent to
        /// reading/writing to <see cref="B"/> and index=3 is equivalent to reading/writing to
        /// <see cref="X"/>.
        /// This throws an <see cref="IndexOutOfRangeException"/> if index is not in [0, 3] at runtime.
        /// </summary>
        /// <param name="index">The index to read/write.</param>
        public ushort this[int index]
        {
            // The struct is reinterpreted as four ushorts in memory order, so index 0..3 maps to
            // R, G, B, X only while the packed layout puts R in the lowest 16 bits on a
            // little-endian machine. Span bounds checking is what raises IndexOutOfRangeException
            // for indices outside [0, 3].
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgb64, ushort>()[index];
            // Writes go through a span over this instance, so the change lands directly in rgbx;
            // the same memory-order mapping as the getter applies.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgb64, ushort>()[index] = value;
        }

        /// <summary>
        /// Gets the intensity of this color as a value from 0 to 65535, inclusive.
        /// This is roughly equivalent to the perceived brightness.
        /// </summary>
        public readonly ushort Intensity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ushort)((B * 7471U + G * 38470U + R * 19595U) >>> 16);
        }

        /// <summary>
        /// Gets the intensity of this color as a fractional value from 0 to 1, inclusive.
        /// This is roughly equivalent to the perceived brightness.
        /// </summary>
        public readonly float IntensityFloat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (0.114f * B + 0.587f * G + 0.299f * R) / ushort.MaxValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color component values.
        /// </summary>
        /// <param name="r">The red channel value.</param>
        /// <param name="g">The green channel value.</param>
        /// <param name="b">The blue channel value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb64(
            ushort r,
            ushort g,
            ushort b)
        {
            // When no X is given, X is filled with 65535 rather than 0; FromRgb, the ColorRgb48
            // constructor and TryParse follow the same rule, so colors built these ways compare
            // equal.
            rgbx = ColorComponentUtil.XyzwToUInt64(r, g, b, ushort.MaxValue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color component values.
        /// </summary>
        /// <param name="r">The red channel value.</param>
        /// <param name="g">The green channel value.</param>
        /// <param name="b">The blue channel value.</param>
        /// <param name="x">The unused channel value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb64(
            ushort r,
            ushort g,
            ushort b,
            ushort x)
        {
            rgbx = ColorComponentUtil.XyzwToUInt64(r, g, b, x);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color component values.
        /// </summary>
        /// <param name="rgb">The 48-bit RGB color, given as <see cref="ColorRgb48"/>.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb64(ColorRgb48 rgb)
        {
            // X goes into bits 48..63 and is set to 65535, matching the three-component
            // constructor. The shift binds tighter than the OR, so the expression is rgb.Rgb |
            // (65535UL << 48).
            rgbx = rgb.Rgb | (ulong)ushort.MaxValue << 48;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color component values.
        /// </summary>
        /// <param name="rgb">The 48-bit RGB color, given as <see cref="ColorRgb48"/>.</param>
        /// <param name="x">The unused channel value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb64(ColorRgb48 rgb, ushort x)
        {
            // This assumes rgb.Rgb has nothing set above bit 47; any higher bit would be ORed into
            // X.
            rgbx = rgb.Rgb | ((ulong)x << 48);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color component values.
        /// </summary>
        /// <param name="rgbx">The 64-bit combined RGBX color.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb64(ulong rgbx)
        {
            this.rgbx = rgbx;
        }

        /// <inheritdoc cref="FromUInt64(ulong)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb64(ulong rgbx) => FromUInt64(rgbx);

        /// <summary>
        /// Gets the packed 64-bit RGBX value of the color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ulong(ColorRgb64 color) => color.Rgbx;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 8-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb64(ColorGray8 color)
        {
            // The 8-bit gray value is widened to 16 bits once and then used for all three
            // channels; X defaults to 65535 through the constructor.
            ushort intensity16U = ColorComponentUtil.Convert8UTo16U(color.Intensity);
            return new ColorRgb64(intensity16U, intensity16U, intensity16U);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 16-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb64(ColorGray16 color)
        {
            return new ColorRgb64(color.Intensity, color.Intensity, color.Intensity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 24-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb64(ColorBgr24 color)
        {
            return FromRgb(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 32-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb64(ColorBgr32 color)
        {
            // The 8-bit X becomes the 16-bit X through the same widening used for the color
            // channels, so X is kept rather than reset to 65535.
            return FromRgbx(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B), ColorComponentUtil.Convert8UTo16U(color.X));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 48-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb64(ColorBgr48 color)
        {
            return FromRgb(color.R, color.G, color.B);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 64-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb64(ColorBgra64 color)
        {
            // ColorBgra64 stores B first; swapping components 0 and 2 gives R-first order, and the
            // alpha value carries over unchanged as X.
            return FromUInt64(ColorComponentUtil.XyzwToZyxw(color.Bgra));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 24-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb64(ColorRgb24 color)
        {
            return FromRgb(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 32-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb64(ColorRgb32 color)
        {
            // As with ColorBgr32, the source X is widened and kept rather than being replaced with
            // 65535.
            return FromRgbx(ColorComponentUtil.Convert8UTo16U(color.R), ColorComponentUtil.Convert8UTo16U(color.G), ColorComponentUtil.Convert8UTo16U(color.B), ColorComponentUtil.Convert8UTo16U(color.X));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 48-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb64(ColorRgb48 color)
        {
            return new ColorRgb64(color);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color values.
        /// </summary>
        /// <param name="color">The 64-bit color value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb64(ColorRgba64 color)
        {
            // Same memory layout as ColorRgba64, so the packed value is reused as it is and alpha
            // becomes X. The conversion is explicit because alpha is not kept as transparency.
            return FromUInt64(color.Rgba);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color component values.
        /// </summary>
        /// <param name="r">The red channel value.</param>
        /// <param name="g">The green channel value.</param>
        /// <param name="b">The blue channel value.</param>
        /// <param name="x">The unused channel value.</param>
        /// <returns>The new <see cref="ColorRgb64"/> struct.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb64 FromRgbx(ushort r, ushort g, ushort b, ushort x)
        {
            ColorRgb64 c = default;
            c.rgbx = ColorComponentUtil.XyzwToUInt64(r, g, b, x);
            return c;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRgb64"/> struct having the provided
        /// color component values.
        /// </summary>
        /// <param name="r">The red channel value.</param>
        /// <param name="g">The green channel value.</param>
        /// <param name="b">The blue channel value.</param>
        /// <returns>The new <see cref="ColorRgb64"/> struct.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb64 FromRgb(ushort r, ushort g, ushort b)
        {
            ColorRgb64 c = default;
            c.rgbx = ColorComponentUtil.XyzwToUInt64(r, g, b, ushort.MaxValue);
            return c;
        }

        /// <summary>
        /// Creates a new <see cref="ColorRgb64"/> from a packed 64-bit RGBX value.
        /// This is a zero-cost cast that treats the input as already containing the value in RGBX
        /// memory order.
        /// </summary>
        /// <remarks>
        /// The byte order is the same as <see cref="ColorRgb64" /> and <see cref="ColorRgba64" />.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb64 FromUInt64(ulong rgbx)
        {
            ColorRgb64 c = default;
            c.rgbx = rgbx;
            return c;
        }

        /// <summary>
        /// Determines whether this instance and another specified <see cref="ColorRgb64"/> object have the same value.
        /// </summary>
        /// <param name="other">The other color.</param>
        /// <returns>A value indicating if the two colors are equal.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgb64 other) => this == other;

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a <see cref="ColorRgb64"/> object, have the same value.
        /// </summary>
        /// <param name="obj">The color to compare to this instance.</param>
        /// <returns>A value indicating if the two colors are equal.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly override bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        /// <summary>
        /// Determines whether this instance and another specified <see cref="ColorRgb64"/> object have the same value.
        /// </summary>
        /// <param name="a">One color.</param>
        /// <param name="b">The other color.</param>
        /// <returns>A value indicating if the two colors are equal.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgb64 a, ColorRgb64 b)
        {
            // Equality compares all 64 bits, so two colors with the same R, G and B but a
            // different X are not equal, even though X is described as ignored. GetHashCode hashes
            // the same 64 bits so that it stays consistent with this.
            return a.rgbx == b.rgbx;
        }

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a <see cref="ColorRgb64"/> object, have different values.
        /// </summary>
        /// <param name="a">One color.</param>
        /// <param name="b">The other color.</param>
        /// <returns>A value indicating if the two colors are not equal.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgb64 a, ColorRgb64 b) => !(a == b);

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly override int GetHashCode() => rgbx.GetHashCode();

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// The format is r, g, b, x.
        /// </summary>
        /// <returns>A string representation of the value of this instance.</returns>
        public readonly override string ToString()
        {
            // The invariant culture keeps the output culture-neutral, so the "r, g, b, x" text can
            // be parsed back by TryParse. All four components are always written, X included.
            CultureInfo culture = CultureInfo.InvariantCulture;

            return string.Create(
                culture,
                $"{R}, {G}, {B}, {X}");
        }

        #region Static Parse and TryParse
        /// <summary>
        /// Converts the char span representation of a color to its <see cref="ColorRgb64"/> equivalent.
        /// </summary>
        /// <param name="s">A span containing the characters representing a color.</param>
        /// <returns>A <see cref="ColorRgb64"/> structure equivalent to the color contained in <paramref name="s" />.</returns>
        /// <exception cref="FormatException">
        ///     <paramref name="s" /> is not in the correct format.
        /// </exception>
        public static ColorRgb64 Parse(ReadOnlySpan<char> s)
        { 
            if (!TryParse(s, out ColorRgb64 value))
            {
                // The bad input is copied into the exception message to help diagnose the failure.
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb64)}.");
            }

            return value;
        }

        /// <summary>
        /// Converts the string representation of a color to its <see cref="ColorRgb64"/> equivalent.
        /// </summary>
        /// <param name="s">A string containing the characters representing a color.</param>
        /// <returns>A <see cref="ColorRgb64"/> structure equivalent to the color contained in <paramref name="s" />.</returns>
        /// <exception cref="FormatException">
        ///     <paramref name="s" /> is null or not in the correct format.
        /// </exception>
        public static ColorRgb64 Parse(string s)
        {
            // A null string becomes an empty span, so it fails in TryParse and throws
            // FormatException rather than ArgumentNullException.
            return Parse(s.AsSpan());
        }

        /// <summary>
        /// Tries to convert the char span representation of a color to its <see cref="ColorRgb64"/> equivalent.
        /// </summary>
        /// <param name="s">A span containing the characters representing a color.</param>
        /// <param name="result">The <see cref="ColorRgb64"/> structure equivalent to the color contained in <paramref name="s" />, if the conversion succeeded, or default if it failed.</param>
        /// <returns><b>true</b> if the <paramref name="s" /> parameter was successfully converted; otherwise, <b>false</b>.</returns>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb64 result)
        {
            // An empty span is rejected here before any tokenizing is done.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            TokenizerHelper helper = new(s, null);
            bool gotR = helper.TryParseNextToken<ushort>(null, out ushort r);
            bool gotG = helper.TryParseNextToken<ushort>(null, out ushort g);
            bool gotB = helper.TryParseNextToken<ushort>(null, out ushort b);

            // R, G and B must all parse as ushort values, so a component that is out of range or
            // not numeric makes the whole parse fail and leaves result as default.
            if (gotR && gotG && gotB)
            {
                // The fourth token is optional; if it is missing or does not parse as a ushort, X
                // falls back to 65535, the same as FromRgb. Tokens after the fourth are not
                // checked here.
                if (!helper.TryParseNextToken<ushort>(null, out ushort x))
                {
                    x = ushort.MaxValue;
                }

                result = FromRgbx(r, g, b, x);
                return true;
            }

            result = default;
            return false;
        }

        /// <summary>
        /// Tries to convert the string representation of a color to its <see cref="ColorRgb64"/> equivalent.
        /// </summary>
        /// <param name="s">A string containing the characters representing a color.</param>
        /// <param name="result">The <see cref="ColorRgb64"/> structure equivalent to the color contained in <paramref name="s" />, if the conversion succeeded, or default if it failed.</param>
        /// <returns><b>true</b> if the <paramref name="s" /> parameter was successfully converted; otherwise, <b>false</b>.</returns>
        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgb64 result)
        {
            // Passing null gives an empty span, which returns false instead of throwing.
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The format provider is ignored; parsing always uses the tokenizer's own behavior.
        /// </summary>
        static ColorRgb64 ISpanParsable<ColorRgb64>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorRgb64>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb64 result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorRgb64>.TryParse(string? s, IFormatProvider? provider, out ColorRgb64 result)
        {
            return TryParse(s, out result);
        }

        static ColorRgb64 IParsable<ColorRgb64>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }
        #endregion

        readonly int IPixelInfo.BitsPerPixel => 64;

        readonly int INaturalPixelInfo.BytesPerPixel => 8;

        /// <summary>
        /// X is not counted as a channel, so there are three channels even though each pixel takes
        /// 64 bits.
        /// </summary>
        readonly int IPixelInfo.ChannelCount => 3;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb64;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

        /// <summary>
        /// There is no alpha channel; X carries no transparency.
        /// </summary>
        readonly bool IPixelInfo.SupportsTransparency => false;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
