/*
 * Represents one opaque 32-bit RGB pixel packed into a single uint, with a fourth byte X that
 * carries no color and defaults to 255. The channel properties, the byte indexer and Rgbx all read
 * and write that one field, so setting a channel rewrites the packed value in place. Conversions
 * from other pixel types and from normalized float colors end up in FromRgbx or FromUInt32. Text
 * parsing accepts either a '#' hex form or a list of byte tokens. Equality and hashing use the
 * whole packed value, X included.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Numerics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The packed uint is the only instance field, so the struct is four bytes and its memory is
    /// exactly the Rgbx value, which the byte indexer relies on.
    /// </summary>
    [Serializable]
    public struct ColorRgb32
        : INaturalPixelInfo<ColorRgb32>
        , IInternalImpl
        , IEquatable<ColorRgb32>
        , ISpanParsable<ColorRgb32>
    {
        /// <summary>
        /// A default-initialized value has all bytes zero, so its X is 0 rather than the 255 that
        /// the constructors and factories put there.
        /// </summary>
        private uint rgbx; // $rgbx$

        public byte R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => ColorComponentUtil.GetComponent0(this.rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.rgbx = ColorComponentUtil.SetComponent0(this.rgbx, value);
        }

        public byte G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => ColorComponentUtil.GetComponent1(this.rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.rgbx = ColorComponentUtil.SetComponent1(this.rgbx, value);
        }

        public byte B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => ColorComponentUtil.GetComponent2(this.rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.rgbx = ColorComponentUtil.SetComponent2(this.rgbx, value);
        }

        /// <summary>
        /// This channel is unused. It is set to 255 unless a value is given.
        /// </summary>
        public byte X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => ColorComponentUtil.GetComponent3(this.rgbx);
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.rgbx = ColorComponentUtil.SetComponent3(this.rgbx, value);
        }

        /// <summary>
        /// Gets or sets the packed 32-bit value, with the X channel in the highest byte
        /// on little-endian systems (layout <c>0xXXBBGGRR</c>).
        /// </summary>
        public uint Rgbx
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => rgbx;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.rgbx = value;
        }

        public readonly ColorRgb24 Rgb
        {
            // Keeps the low 24 bits and drops X; for an Rgbx of 0xFF336699 the ColorRgb24 gets
            // 0x336699.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ColorRgb24.FromInt24((int)this.Rgbx & 0x00FFFFFF);
        }

        public byte this[int index]
        {
            readonly get
            {
                // Views this struct as a four-byte span, so indices 0 to 3 pick the byte at that
                // memory offset and any other index throws IndexOutOfRangeException from the span.
                // On little-endian, offset 0 is R and offset 3 is X, following the Rgbx layout.
                ReadOnlySpan<ColorRgb32> thisAsSpan = MemoryMarshal.CreateReadOnlySpan(in this, 1);
                ReadOnlySpan<byte> thisAsByteSpan = thisAsSpan.Cast<ColorRgb32, byte>();;
                return thisAsByteSpan[index];
            }

            set
            {
                // Writes straight into this instance's memory through a span over ref this, so the
                // change shows up in R, G, B, X and Rgbx.
                Span<ColorRgb32> thisAsSpan = MemoryMarshal.CreateSpan(ref this, 1);
                Span<byte> thisAsByteSpan = thisAsSpan.Cast<ColorRgb32, byte>();;
                thisAsByteSpan[index] = value;
            }
        }

        public readonly byte Intensity
        {
            // The three weights sum to 65536, so the shift divides by 65536, the result stays
            // within 0 to 255, and white maps to 255 exactly. Pure red gives 19595 * 255 =
            // 4996725, and 4996725 >> 16 = 76. The largest sum, 255 * 65536, fits easily in an
            // int.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // .3f * r + .59f * g + .11f * b
                // .114f b + .587f g + .299f r
                // .299f = 19595
                // .587f = 38470
                // .114f = 7471
                // 7471b + 38470g + 19595r
                int intensity = ((7471 * this.B) + (38470 * this.G) + (19595 * this.R)) >> 16;
                return (byte)intensity;
            }
        }

        public readonly float IntensityFloat
        {
            // The weights add up to 1, so dividing by 255 gives 0 for black and 1 for white, with
            // no rounding to a byte.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // .3f * r + .59f * g + .11f * b
                return ((.114f * this.B) + (.587f * this.G) + (.299f * this.R)) / 255f;
            }
        }

        ///<inheritdoc cref="ColorRgb32.FromRgbx"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb32(byte r, byte g, byte b)
        {
            // Sets X to 255, the same as the three-argument FromRgb.
            this.rgbx = ColorComponentUtil.XyzwToUInt32(r, g, b, 0xFF);
        }

        ///<inheritdoc cref="ColorRgb32.FromRgbx"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb32(byte r, byte g, byte b, byte x)
        {
            this.rgbx = ColorComponentUtil.XyzwToUInt32(r, g, b, x);
        }

        ///<inheritdoc cref="ColorRgb32.FromRgb"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb32(ColorRgb24 rgb)
        {
            // ORing in 0xFF000000 forces the top byte, where X lives, to 255, while the low three
            // bytes come from the 24-bit value.
            this.rgbx = rgb.Rgb | 0xFF000000u;
        }

        ///<inheritdoc cref="ColorRgb32.FromRgb"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb32(ColorRgb24 rgb, byte x)
        {
            // Shifts x into the top byte, which is the X position in the packed layout.
            this.rgbx = rgb.Rgb | ((uint)x << 24);
        }

        ///<inheritdoc cref="ColorRgb32.FromUInt32"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb32(uint rgbx)
        {
            // Stores the packed value as given, so X comes from its top byte and gets no default.
            this.rgbx = rgbx;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb32(uint rgbx)
        {
            return FromUInt32(rgbx);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator uint(ColorRgb32 color)
        {
            return color.Rgbx;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb32(ColorGray8 color)
        {
            // Copies the gray level into all three channels and sets X to 255.
            return ColorRgb32.FromRgb(color.Intensity, color.Intensity, color.Intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb32(ColorBgr24 color)
        {
            // X becomes 255 because the source has no fourth byte.
            return ColorRgb32.FromRgb(color.R, color.G, color.B);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb32(ColorBgr32 color)
        {
            // Keeps the source's X byte instead of resetting it.
            return ColorRgb32.FromRgbx(color.R, color.G, color.B, color.X);
        }

        /// <summary>
        /// Explicitly converts a <see cref="ColorBgra32"/> to a <see cref="ColorRgb32"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb32(ColorBgra32 color)
        {
            // Converts to ColorBgr32 first and then uses the implicit ColorBgr32 conversion above,
            // so what lands in X depends on that first conversion.
            return (ColorRgb32)((ColorBgr32)color);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb32(ColorRgb24 color)
        {
            // X becomes 255.
            return ColorRgb32.FromRgb(color.R, color.G, color.B);
        }

        /// <summary>
        /// Explicitly converts a <see cref="ColorRgba32"/> to a <see cref="ColorRgb32"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb32(ColorRgba32 color)
        {
            // Takes the packed RGBA bits unchanged, so the source's fourth byte becomes X.
            return ColorRgb32.FromUInt32(color.Rgba);
        }

        /// <summary>
        /// The byte-based constructors, FromRgb and the conversions all pass through here; r
        /// through x are packed so they match the Rgbx layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb32 FromRgbx(byte r, byte g, byte b, byte x) => new()
        {
            rgbx = ColorComponentUtil.XyzwToUInt32(r, g, b, x),
        };

        /// <summary>
        /// Sets X to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb32 FromRgb(byte r, byte g, byte b) => FromRgbx(r, g, b, 0xFF);

        /// <summary>
        /// No channel is changed or defaulted; the uint becomes the packed value as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb32 FromUInt32(uint rgbx) => new()
        {
            rgbx = rgbx,
        };

        /// <summary>
        /// Each float channel, nominally 0 to 1, is scaled by 255, rounded up, and clamped to
        /// 0..255 before the cast, so out-of-range inputs saturate instead of wrapping. For 0.5,
        /// 127.5 becomes 128; for -0.1, -25.5 becomes -25 and then clamps to 0. X is set to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb32 Ceiling(ColorRgb96Float color)
        {
            return FromRgb(
                (byte)Math.Clamp(float.Ceiling(color.R * 255), 0f, 255f),
                (byte)Math.Clamp(float.Ceiling(color.G * 255), 0f, 255f),
                (byte)Math.Clamp(float.Ceiling(color.B * 255), 0f, 255f));
        }

        /// <summary>
        /// Works like Ceiling but rounds down: 0.5 gives 127.5 and then 127, while 1.2 gives 306,
        /// which clamps to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb32 Floor(ColorRgb96Float color)
        {
            return FromRgb(
                (byte)Math.Clamp(float.Floor(color.R * 255), 0f, 255f),
                (byte)Math.Clamp(float.Floor(color.G * 255), 0f, 255f),
                (byte)Math.Clamp(float.Floor(color.B * 255), 0f, 255f));
        }

        /// <summary>
        /// Midpoints are resolved by mode; with the default AwayFromZero, 0.5 gives 127.5 and then
        /// 128.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb32 Round(ColorRgb96Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return FromRgb(
                (byte)Math.Clamp(float.Round(color.R * 255, mode), 0f, 255f),
                (byte)Math.Clamp(float.Round(color.G * 255, mode), 0f, 255f),
                (byte)Math.Clamp(float.Round(color.B * 255, mode), 0f, 255f));
        }

        /// <summary>
        /// Drops the fraction toward zero, which matches Floor for positive inputs; negative inputs
        /// end up at 0 through the clamp in either case.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorRgb32 Truncate(ColorRgb96Float color)
        {
            return FromRgb(
                (byte)Math.Clamp(float.Truncate(color.R * 255), 0f, 255f),
                (byte)Math.Clamp(float.Truncate(color.G * 255), 0f, 255f),
                (byte)Math.Clamp(float.Truncate(color.B * 255), 0f, 255f));
        }

        /// <summary>
        /// Compares the packed values, so two colors with the same R, G and B but a different X are
        /// not equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgb32 other) => this == other;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgb32 a, ColorRgb32 b) => a.Rgbx == b.Rgbx;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgb32 a, ColorRgb32 b) => !(a == b);

        /// <summary>
        /// Uses the packed bits as the hash, so it agrees with == on the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() => (int)this.rgbx;

        /// <summary>
        /// The invariant culture keeps the output as four plain numbers separated by a comma and a
        /// space, such as 255, 0, 0, 255, with X included.
        /// </summary>
        public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{this.R}, {this.G}, {this.B}, {this.X}");

        /// <summary>
        /// Accepts the same forms as TryParse and throws FormatException quoting the input when
        /// TryParse rejects it.
        /// </summary>
        public static ColorRgb32 Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out ColorRgb32 result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb32)}.");
            }

            return result;
        }

        public static ColorRgb32 Parse(string s) => Parse(s.AsSpan());

        /// <summary>
        /// Empty input fails at once. A leading '#' selects the hex form and anything else goes to
        /// the tokenizer. Every failure path leaves result as default.
        /// </summary>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb32 result)
        {
            if (s.Length == 0)
            {
                result = default;
                return false;
            }

            if (s[0] == '#')
            {
                // After the '#', only six or eight hex digits are accepted.
                if (s.Length != 7 && s.Length != 9)
                {
                    result = default;
                    return false;
                }

                // The digits are read as one number, so the pair that appears first in the text is
                // the most significant byte.
                if (!uint.TryParse(s.Slice(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint rgbx))
                {
                    result = default;
                    return false;
                }

                // Bytes are taken from high to low. In the 7-character form the number is RRGGBB,
                // so R is byte 2 and B is byte 0. In the 9-character form the extra leading pair
                // is byte 3 and becomes X. For #FF8000 this gives r = 255, g = 128, b = 0 and X =
                // 255.
                byte r = ColorComponentUtil.GetComponent2(rgbx);
                byte g = ColorComponentUtil.GetComponent1(rgbx);
                byte b = ColorComponentUtil.GetComponent0(rgbx);
                byte x = (s.Length == 7) ? (byte)0xFF : ColorComponentUtil.GetComponent3(rgbx);
                result = FromRgbx(r, g, b, x);
                return true;
            }
            else
            {
                var tokenizer = new Markup.TokenizerHelper(s, null);

                // Each of the first three tokens must parse as a byte, or the whole parse fails.
                if (!tokenizer.TryParseNextToken(null, out byte r))
                {
                    result = default;
                    return false;
                }

                if (!tokenizer.TryParseNextToken(null, out byte g))
                {
                    result = default;
                    return false;
                }

                if (!tokenizer.TryParseNextToken(null, out byte b))
                {
                    result = default;
                    return false;
                }

                // The fourth token is optional; if it is missing or does not parse, X falls back
                // to 255 and the parse still succeeds.
                if (!tokenizer.TryParseNextToken(null, out byte x))
                {
                    x = 0xFF;
                }

                result = FromRgbx(r, g, b, x);
                return true;
            }
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgb32 result) => TryParse(s.AsSpan(), out result);

        // Explicit interface implementations so ISpanParsable & consumers only consumers only see Parse/TryParse for char- or string-based input

        static ColorRgb32 ISpanParsable<ColorRgb32>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

        /// <summary>
        /// The format provider is ignored, and the rules above apply unchanged.
        /// </summary>
        static bool ISpanParsable<ColorRgb32>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb32 result) => TryParse(s, out result);

        /// <summary>
        /// s may be null here; the string overload turns null into an empty span, so the call
        /// returns false.
        /// </summary>
        static bool IParsable<ColorRgb32>.TryParse(string? s, IFormatProvider? provider, out ColorRgb32 result) => TryParse(s, out result);

        static ColorRgb32 IParsable<ColorRgb32>.Parse(string s, IFormatProvider? provider) => Parse(s);

        /// <summary>
        /// Reports 32 bits and 4 bytes per pixel but only 3 channels, since X holds no color, and
        /// reports no transparency.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 32;

        readonly int INaturalPixelInfo.BytesPerPixel => 4;
        readonly int IPixelInfo.ChannelCount => 3;
        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb32;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;
        readonly bool IPixelInfo.SupportsTransparency => false;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
