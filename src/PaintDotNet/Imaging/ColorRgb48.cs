/*
 * Represents one 48-bit RGB pixel as three 16-bit channels packed with no padding into six bytes.
 * The channels are separate fields, but equality and hashing go through the Rgb property, which
 * packs them into a ulong with a zero top word. Conversions from 8-bit sources widen each channel
 * with ColorComponentUtil.Convert8UTo16U, while 16-bit sources are copied or reordered directly.
 * Normalized floats are scaled by 65535. Text parsing takes exactly three tokens and has no hex
 * form.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Numerics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Pack = 1 and Size = 6 keep the struct exactly six bytes, with r, g and b at offsets 0, 2 and
    /// 4; the indexer and FromInt48 depend on this.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 6)]
    public struct ColorRgb48
        : INaturalPixelInfo<ColorRgb48>
        , IInternalImpl
        , IEquatable<ColorRgb48>
        , ISpanParsable<ColorRgb48>
    {
        internal ushort r; // $xxxxrr$
        internal ushort g; // $xxxxgg$
        internal ushort b; // $xxxxbb$

        public ushort R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.r;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.r = value;
        }

        public ushort G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.g;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.g = value;
        }

        public ushort B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.b;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.b = value;
        }

        /// <summary>
        /// On little-endian: <c>0x0000bbbbggggrrrr</c>.
        /// </summary>
        public readonly ulong Rgb
        {
            // Built anew from the three fields on each read; the fourth word is zero, so equal
            // channels always give equal ulong values.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ColorComponentUtil.XyzwToUInt64(this.r, this.g, this.b, 0);
        }

        public ushort this[int index]
        {
            readonly get
            {
                // Views the six bytes as three ushorts, so indices 0, 1 and 2 give r, g and b in
                // field order, and any other index throws IndexOutOfRangeException.
                ReadOnlySpan<ColorRgb48> thisAsSpan = MemoryMarshal.CreateReadOnlySpan(in this, 1);
                ReadOnlySpan<ushort> thisAsUInt16Span = thisAsSpan.Cast<ColorRgb48, ushort>();;
                return thisAsUInt16Span[index];
            }

            set
            {
                // Writes into this instance's own memory, so the matching R, G or B changes.
                Span<ColorRgb48> thisAsSpan = MemoryMarshal.CreateSpan(ref this, 1);
                Span<ushort> thisAsUInt16Span = thisAsSpan.Cast<ColorRgb48, ushort>();;
                thisAsUInt16Span[index] = value;
            }
        }

        public readonly ushort Intensity
        {
            // The weights sum to 65536, so the shift divides by 65536 and white stays 65535. The
            // sum can reach 65535 * 65536 = 4294901760, which is past int.MaxValue, so it wraps to
            // a negative int. The >>> shift reads the 32-bit pattern as unsigned and still gives
            // the right quotient, where >> would sign-extend. For white the pattern is 0xFFFF0000
            // and the result is 0xFFFF.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // .3f * r + .59f * g + .11f * b
                // .114f b + .587f g + .299f r
                // .299f = 19595
                // .587f = 38470
                // .114f = 7471
                // 7471b + 38470g + 19595r
                int intensity = ((7471 * this.B) + (38470 * this.G) + (19595 * this.R)) >>> 16;
                return (ushort)intensity;
            }
        }

        public readonly float IntensityFloat
        {
            // The weights add up to 1, and dividing by 65535 maps white to 1 and black to 0.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // .3f * r + .59f * g + .11f * b
                return ((.114f * this.B) + (.587f * this.G) + (.299f * this.R)) / 65535f;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb48(ColorGray8 color)
        {
            // Widens the gray byte once and copies it into all three channels.
            ushort c = ColorComponentUtil.Convert8UTo16U(color.Intensity);
            return FromRgb(c, c, c);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb48(ColorGray16 color)
        {
            // The gray level is already 16-bit, so it is copied unchanged into every channel.
            return FromRgb(color.Intensity, color.Intensity, color.Intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb48(ColorBgr24 color)
        {
            // Each 8-bit channel is widened separately and read by name, so the source's B, G, R
            // memory order has no effect.
            return FromRgb(
                ColorComponentUtil.Convert8UTo16U(color.R),
                ColorComponentUtil.Convert8UTo16U(color.G),
                ColorComponentUtil.Convert8UTo16U(color.B));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb48(ColorBgr32 color)
        {
            // Drops X and goes through ColorRgb24, reusing its widening conversion below.
            return (ColorRgb48)ColorRgb24.FromRgb(color.R, color.G, color.B);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb48(ColorBgr48 color)
        {
            // Reorders the packed BGR value with ColorComponentUtil.XyzwToZyxw and then
            // reinterprets the result through FromInt48.
            return ColorRgb48.FromInt48((long)ColorComponentUtil.XyzwToZyxw(color.Bgr));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb48(ColorRgb24 color)
        {
            return FromRgb(
                ColorComponentUtil.Convert8UTo16U(color.R),
                ColorComponentUtil.Convert8UTo16U(color.G),
                ColorComponentUtil.Convert8UTo16U(color.B));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb48(ColorRgb32 color)
        {
            // Drops X and goes through ColorRgb24 and its widening conversion.
            return (ColorRgb48)ColorRgb24.FromRgb(color.R, color.G, color.B);
        }

        // None for ColorRgba: ColorRgba32, ColorRgba64
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb48(ColorRgb64 color)
        {
            return color.Rgb;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb48(ushort r, ushort g, ushort b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb48 FromRgb(ushort r, ushort g, ushort b) => new()
        {
            r = r,
            g = g,
            b = b,
        };

        /// <summary>
        /// Reinterprets the bytes of the long as this struct, reading only the first six bytes in
        /// memory. On little-endian the low 48 bits are used and the top 16 are ignored, so
        /// 0x0000_0003_0002_0001 gives r = 1, g = 2 and b = 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb48 FromInt48(long value) => Unsafe.As<long, ColorRgb48>(ref value);

        /// <summary>
        /// Each channel, nominally 0 to 1, is scaled by 65535, rounded up, and clamped to 0..65535
        /// before the cast, so out-of-range values saturate. For 0.5, 32767.5 becomes 32768.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb48 Ceiling(ColorRgb96Float color)
        {
            return FromRgb(
                (ushort)Math.Clamp(float.Ceiling(color.R * 65535), 0f, 65535f),
                (ushort)Math.Clamp(float.Ceiling(color.G * 65535), 0f, 65535f),
                (ushort)Math.Clamp(float.Ceiling(color.B * 65535), 0f, 65535f));
        }

        /// <summary>
        /// Rounds down: 0.5 gives 32767, negative inputs clamp to 0, and values over 1 clamp to
        /// 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb48 Floor(ColorRgb96Float color)
        {
            return FromRgb(
                (ushort)Math.Clamp(float.Floor(color.R * 65535), 0f, 65535f),
                (ushort)Math.Clamp(float.Floor(color.G * 65535), 0f, 65535f),
                (ushort)Math.Clamp(float.Floor(color.B * 65535), 0f, 65535f));
        }

        /// <summary>
        /// Midpoints are resolved by mode; with the default AwayFromZero, 0.5 gives 32767.5 and
        /// then 32768.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb48 Round(ColorRgb96Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return FromRgb(
                (ushort)Math.Clamp(float.Round(color.R * 65535, mode), 0f, 65535f),
                (ushort)Math.Clamp(float.Round(color.G * 65535, mode), 0f, 65535f),
                (ushort)Math.Clamp(float.Round(color.B * 65535, mode), 0f, 65535f));
        }

        /// <summary>
        /// Drops the fraction toward zero, which matches Floor for positive inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb48 Truncate(ColorRgb96Float color)
        {
            return FromRgb(
                (ushort)Math.Clamp(float.Truncate(color.R * 65535), 0f, 65535f),
                (ushort)Math.Clamp(float.Truncate(color.G * 65535), 0f, 65535f),
                (ushort)Math.Clamp(float.Truncate(color.B * 65535), 0f, 65535f));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgb48 other) => this == other;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Compares all three channels at once through the packed ulong.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgb48 a, ColorRgb48 b) => a.Rgb == b.Rgb;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgb48 a, ColorRgb48 b) => !(a == b);

        /// <summary>
        /// Hashes the same packed value that == compares, so equal colors get equal hashes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() => this.Rgb.GetHashCode();

        /// <summary>
        /// Prints the three channels only, in the invariant culture, such as 65535, 0, 0.
        /// </summary>
        public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{this.R}, {this.G}, {this.B}");

        /// <summary>
        /// Throws FormatException quoting the input when TryParse fails.
        /// </summary>
        public static ColorRgb48 Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out ColorRgb48 result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb48)}.");
            }

            return result;
        }

        public static ColorRgb48 Parse(string s) => Parse(s.AsSpan());

        /// <summary>
        /// Empty input fails at once. There is no '#' hex form, so all other input goes to the
        /// tokenizer.
        /// </summary>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb48 result)
        {
            if (s.Length == 0)
            {
                result = default;
                return false;
            }

            var tokenizer = new Markup.TokenizerHelper(s, null);

            // Each of the three tokens must parse as a ushort; otherwise the parse fails and
            // result is left as default.
            if (!tokenizer.TryParseNextToken(null, out ushort r))
            {
                result = default;
                return false;
            }

            if (!tokenizer.TryParseNextToken(null, out ushort g))
            {
                result = default;
                return false;
            }

            if (!tokenizer.TryParseNextToken(null, out ushort b))
            {
                result = default;
                return false;
            }

            result = FromRgb(r, g, b);
            return true;
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgb48 result) => TryParse(s.AsSpan(), out result);

        // Explicit interface implementations so ISpanParsable & consumers only consumers only see Parse/TryParse for char- or string-based input

        static ColorRgb48 ISpanParsable<ColorRgb48>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

        /// <summary>
        /// The format provider is ignored.
        /// </summary>
        static bool ISpanParsable<ColorRgb48>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb48 result) => TryParse(s, out result);

        /// <summary>
        /// A null s reaches the string overload, where AsSpan gives an empty span, so the call
        /// returns false.
        /// </summary>
        static bool IParsable<ColorRgb48>.TryParse(string? s, IFormatProvider? provider, out ColorRgb48 result) => TryParse(s, out result);

        static ColorRgb48 IParsable<ColorRgb48>.Parse(string s, IFormatProvider? provider) => Parse(s);

        /// <summary>
        /// Reports 48 bits and 6 bytes per pixel over 3 channels with no transparency, matching the
        /// packed layout.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 48;

        readonly int INaturalPixelInfo.BytesPerPixel => 6;
        readonly int IPixelInfo.ChannelCount => 3;
        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb48;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;
        readonly bool IPixelInfo.SupportsTransparency => false;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
