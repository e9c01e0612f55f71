using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents a color with three components: Red, Green, and Blue.
    /// </summary>
    /// <remarks>
    /// The color components are unsigned 8-bit integer values.
    /// </remarks>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = sizeof(byte), Size = 3)]
    public struct ColorRgb24
        : INaturalPixelInfo<ColorRgb24>
    {
        /// <summary>
        /// The indexer and FromInt24 reinterpret the struct's bytes in declaration order, so these
        /// fields must stay in the order r, g, b. With Pack = 1 and Size = 3 there is no padding
        /// between or after them.
        /// </summary>
        internal byte r;
        internal byte g;
        internal byte b;

        /// <summary>
        /// Gets the value for the Red component.
        /// </summary>
        /// <value>A value that represents the Red component.</value>
        public byte R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => r;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => r = value;
        }

        /// <summary>
        /// Gets the value for the Green component.
        /// </summary>
        /// <value>A value that represents the Green component.</value>
        public byte G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => g;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => g = value;
        }

        /// <summary>
        /// Gets the value for the Blue component.
        /// </summary>
        /// <value>A value that represents the Blue component.</value>
        public byte B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => b;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => b = value;
        }

        /// <summary>
        /// Gets the value of this color structure in the 24-bit packed ColorRgb format.
        /// </summary>
        /// <value>
        /// The value is packed as follows:
        /// <code>
        /// [.... .... RRRR RRRR GGGG GGGG BBBB BBBB]
        /// </code>
        /// </value>
        public readonly uint Rgb
        {
            // The fourth component is passed as 0, so the packed value depends only on r, g and b.
            // Both == and GetHashCode compare this value.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ColorComponentUtil.XyzwToUInt32(r, g, b, default);
        }

        /// <summary>
        /// Gets or sets a byte by it's index, starting at 0 going to 2.
        /// 0 &lt;--&gt; R [Red]
        /// 1 &lt;--&gt; G [Green]
        /// 2 &lt;--&gt; B [Blue]
        /// </summary>
        public byte this[int index]
        {
            // Index 0 is r, 1 is g and 2 is b, following the field order. Any other index makes
            // the span indexer throw IndexOutOfRangeException.
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgb24, byte>()[index];
            // The span aliases this instance's own storage, so the write changes this value in
            // place.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgb24, byte>()[index] = value;
        }

        /// <summary>
        /// Calculates the intensity of the color, which is defined as (0.299 * r) + (0.587 * g) + (0.114 * b)
        /// </summary>
        /// <remarks>
        /// This function computes the following equation:
        ///
        ///                  299r + 587g + 114b
        /// Intensity = -----------------------------
        ///              (0.299 + 0.587 + 0.114) * 255
        /// </remarks>
        public readonly byte Intensity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The three weights add up to exactly 65536 (0.299, 0.587 and 0.114 scaled by
                // 65536), so white gives 255 * 65536 = 16711680, and shifting that right by 16
                // gives 255. The sum therefore never overflows the uint, and the byte cast never
                // drops bits.
                uint numerator = 19595u * R + 38470u * G + 7471u * B; // coefficients from ITU-R BT.601
                // The shift truncates rather than rounds. Pure green gives 38470 * 255 = 9809850,
                // and 9809850 >> 16 = 149, where the exact value is 149.69.
                return (byte)(numerator >> 16); // divide by 65536 (which is 256 * 256) to arrive at result [0,255]
            }
        }

        /// <summary>
        /// Calculates the intensity of the color, which is defined as (0.299 * r) + (0.587 * g) + (0.114 * b), scaled to [0,1]
        /// </summary>
        /// <remarks>
        /// This function computes the following equation:
        ///
        ///                0.299r + 0.587g + 0.114b
        ///  Intensity =  --------------------------
        ///                       (0.299 + 0.587 + 0.114) * 255
        /// </remarks>
        public readonly float IntensityFloat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The weights add up to 1.0, so dividing by 255 maps the result into [0, 1]. This
                // does not always equal Intensity / 255, because Intensity truncates. Pure green
                // gives 149.685 / 255 here, but 149 / 255 through Intensity.
                float numerator = 0.299f * R + 0.587f * G + 0.114f * B;
                float denominator = 255.0f;
                return numerator / denominator;
            }
        }

        /// <summary>
        /// Converts a ColorGray8 color to a ColorRgb24.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>A ColorRgb24 color.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb24(ColorGray8 color) => FromRgb(color.Intensity, color.Intensity, color.Intensity);

        /// <summary>
        /// Converts a ColorBgr24 color to a ColorRgb24.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>A ColorRgb24 color.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb24(ColorBgr24 color) => FromRgb(color.R, color.G, color.B);

        /// <summary>
        /// Converts a ColorBgr32 color to a ColorRgb24.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>A ColorRgb24 color.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb24(ColorBgr32 color) => FromRgb(color.R, color.G, color.B);

        /// <summary>
        /// Converts a ColorRgb32 color to a ColorRgb24.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>A ColorRgb24 color.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb24(ColorRgb32 color) => FromRgb(color.R, color.G, color.B);

        /// <summary>
        /// Constructs a ColorRgb24.
        /// </summary>
        /// <param name="r">The Red component. Ranges from 0 to 255.</param>
        /// <param name="g">The Green component. Ranges from 0 to 255.</param>
        /// <param name="b">The Blue component. Ranges from 0 to 255.</param>
        /// <returns>A ColorRgb24 color.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb24(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        /// <summary>
        /// Creates a ColorRgb24 from r, g, and b values.
        /// </summary>
        /// <param name="r">The Red component. Ranges from 0 to 255.</param>
        /// <param name="g">The Green component. Ranges from 0 to 255.</param>
        /// <param name="b">The Blue component. Ranges from 0 to 255.</param>
        /// <returns>A ColorRgb24 color.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb24 FromRgb(byte r, byte g, byte b)
        {
            // SkipInit is allowed here because every field is assigned below before the value is
            // returned.
            Unsafe.SkipInit(out ColorRgb24 color);
            color.r = r;
            color.g = g;
            color.b = b;
            return color;
        }

        /// <summary>
        /// Creates a ColorRgb24 from the lower three bytes of a 32-bit value, taken in memory order.
        /// </summary>
        /// <param name="value">The value whose first three bytes in memory hold R, G and B.</param>
        /// <returns>A ColorRgb24 color.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe ColorRgb24 FromInt24(int value) => Unsafe.As<int, ColorRgb24>(ref value);

        /// <summary>
        /// Converts the ColorRgb96Float to a ColorRgb24 by computing the ceiling value of each component, and limiting the
        /// value to the [0, 255] range.
        /// </summary>
        /// <param name="color">The ColorRgb96Float to convert.</param>
        /// <returns>A ColorRgb24.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb24 Ceiling(ColorRgb96Float color) => FromRgb(
            (byte)Math.Clamp(MathF.Ceiling(color.R * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Ceiling(color.G * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Ceiling(color.B * 255f), 0f, 255f));

        /// <summary>
        /// Converts the ColorRgb96Float to a ColorRgb24 by computing the floor value of each component, and limiting the
        /// value to the [0, 255] range.
        /// </summary>
        /// <param name="color">The ColorRgb96Float to convert.</param>
        /// <returns>A ColorRgb24.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb24 Floor(ColorRgb96Float color) => FromRgb(
            (byte)Math.Clamp(MathF.Floor(color.R * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Floor(color.G * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Floor(color.B * 255f), 0f, 255f));

        /// <summary>
        /// Converts the ColorRgb96Float to a ColorRgb24 by rounding each component, and limiting the
        /// value to the [0, 255] range.
        /// </summary>
        /// <param name="color">The ColorRgb96Float to convert.</param>
        /// <returns>A ColorRgb24.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb24 Round(ColorRgb96Float color, MidpointRounding mode = MidpointRounding.AwayFromZero) => FromRgb(
            (byte)Math.Clamp(MathF.Round(color.R * 255f, mode), 0f, 255f),
            (byte)Math.Clamp(MathF.Round(color.G * 255f, mode), 0f, 255f),
            (byte)Math.Clamp(MathF.Round(color.B * 255f, mode), 0f, 255f));

        /// <summary>
        /// Converts the ColorRgb96Float to a ColorRgb24 by truncating each component, and limiting the
        /// value to the [0, 255] range.
        /// </summary>
        /// <param name="color">The ColorRgb96Float to convert.</param>
        /// <returns>A ColorRgb24.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb24 Truncate(ColorRgb96Float color) => FromRgb(
            (byte)Math.Clamp(MathF.Truncate(color.R * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Truncate(color.G * 255f), 0f, 255f),
            (byte)Math.Clamp(MathF.Truncate(color.B * 255f), 0f, 255f));

        /// <summary>
        /// The components keep their 0..255 byte range here and are not scaled to [0, 1].
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal Vector3 AsVector3() => new(R, G, B);

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgb24 other) => this == other;

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<ColorRgb24, object?>(this, obj);

        /// <summary>
        /// Determines whether two specified ColorRgb24 values are equal.
        /// </summary>
        /// <param name="a">First value.</param>
        /// <param name="b">Second value.</param>
        /// <returns>
        /// True if <paramref name="a"/> has the same value as <paramref name="b"/>; otherwise, false.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgb24 a, ColorRgb24 b) => a.Rgb == b.Rgb;

        /// <summary>
        /// Determines whether two specified ColorRgb24 values are not equal.
        /// </summary>
        /// <param name="a">The first value.</param>
        /// <param name="b">The second value.</param>
        /// <returns>
        /// True if <paramref name="a"/> does not have the same value as <paramref name="b"/>; otherwise, false;
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgb24 a, ColorRgb24 b) => !(a == b);

        /// <summary>
        /// Gets a hash code value for this instance.
        /// </summary>
        /// <returns>The 2's complement 32-bit signed integer value of the RRGGBB value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() => (int)Rgb;

        /// <summary>
        /// Converts this value to its equivalent string representation.
        /// </summary>
        /// <returns>
        /// A string representation of the value of the current instance. For example, the value red, whose RGB value is
        /// 0xFF0000, is returned as "255, 0, 0".
        /// </returns>
        public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{R}, {G}, {B}");

        /// <summary>
        /// Parses <paramref name="s"/> and creates a new ColorRgb24 from it.
        /// </summary>
        /// <exception cref="FormatException">The input is not in a correct format.</exception>
        public static ColorRgb24 Parse(ReadOnlySpan<char> s)
        {
            // Parse only wraps TryParse, so both accept exactly the same inputs. Parse reports
            // every rejected input as a FormatException that includes the text.
            if (!TryParse(s, out ColorRgb24 value))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb24)}.");
            }

            return value;
        }

        /// <summary>
        /// Parses <paramref name="s"/> and creates a new ColorRgb24 from it.
        /// </summary>
        /// <exception cref="FormatException">The input is not in a correct format.</exception>
        public static ColorRgb24 Parse(string s) => Parse(s.AsSpan());

        /// <summary>
        /// Parses <paramref name="s"/> and creates a new ColorRgb24 from it.
        /// </summary>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb24 result)
        {
            // Empty input fails, and result is left at default, which has all three components at
            // zero.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            if (s[0] == '#')
            {
                // The '#' form needs exactly six hex digits after the '#'. Six digits reach at
                // most 0xFFFFFF, so the value always fits in a uint.
                if (s.Length != 7)
                {
                    result = default;
                    return false;
                }

                // Parsing uses the invariant culture, so the result does not depend on the current
                // culture.
                if (!uint.TryParse(s.Slice(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint packed))
                {
                    result = default;
                    return false;
                }

                // The first two hex digits become red and the last two become blue. For example,
                // "#FF8000" packs to 0xFF8000 and yields r = 255, g = 128, b = 0.
                byte r = packed.GetComponent2(),
                     g = packed.GetComponent1(),
                     b = packed.GetComponent0();

                result = new ColorRgb24(r, g, b);
                return true;
            }

            // Any text that does not start with '#' is read as three separate tokens in r, g, b
            // order. This is the form ToString writes. Any text after the third token is not
            // examined here.
            TokenizerHelper m = new(s);

            byte rr, gg, bb;

            if (m.TryParseNextToken(out rr) &&
                m.TryParseNextToken(out gg) &&
                m.TryParseNextToken(out bb))
            {
                result = new ColorRgb24(rr, gg, bb);
                return true;
            }

            result = default;
            return false;
        }

        /// <summary>
        /// Parses <paramref name="s"/> and creates a new ColorRgb24 from it.
        /// </summary>
        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgb24 result) => TryParse(s.AsSpan(), out result);

        /// <summary>
        /// The format provider is ignored. Parsing always uses the invariant culture, whatever
        /// provider is passed.
        /// </summary>
        static ColorRgb24 ISpanParsable<ColorRgb24>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

        static bool ISpanParsable<ColorRgb24>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb24 result) => TryParse(s, out result);

        static bool IParsable<ColorRgb24>.TryParse(string? s, IFormatProvider? provider, out ColorRgb24 result)
        {
            // A null string turns into an empty span, so it returns false instead of throwing.
            return TryParse(s, out result);
        }

        static ColorRgb24 IParsable<ColorRgb24>.Parse(string s, IFormatProvider? provider)
        {
            // A null string reaches the empty-span check and ends in FormatException, not
            // ArgumentNullException.
            return Parse(s);
        }

        /// <summary>
        /// These values must agree with the struct layout (Size = 3) and with PixelFormats.Rgb24,
        /// because the imaging code trusts them when it walks pixel buffers.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 24;

        readonly int INaturalPixelInfo.BytesPerPixel => 3;

        readonly int IPixelInfo.ChannelCount => 3;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb24;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

        /// <summary>
        /// There is no alpha channel. Because of this, converting from a 32-bit format keeps only
        /// R, G and B.
        /// </summary>
        readonly bool IPixelInfo.SupportsTransparency => false;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
