/*
 * ColorBgra64 holds one pixel as a single packed ulong with four 16-bit channels, and every
 * channel accessor reads or rewrites one word of that value through ColorComponentUtil.
 * Conversions from 8-bit formats widen each channel with Convert8UTo16U, and formats without alpha
 * come out fully opaque at 65535. Conversions from RGB-ordered or alpha-less types are routed
 * through an intermediate type, so one widening path serves them all. Float colors in the 0 to 1
 * range are scaled by 65535, rounded by the chosen method and clamped to the ushort range.
 * Equality and hashing use the packed value, and text is written and parsed as four decimal
 * numbers in B, G, R, A order.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Defines a BGRA pixel format with 16-bit channels.
    /// </summary>
    /// <remarks>
    /// The BGRA order derives from the fact that all operating systems running
    /// on x86-based processors use the little-endian format. In this format,
    /// blue is the least significant word of a 64-bit BGRA value.
    /// </remarks>
    [Serializable]
    public struct ColorBgra64
        : INaturalPixelInfo<ColorBgra64>
        , IEquatable<ColorBgra64>
        , IRgbaPixelInfo<ColorBgra64>
        , ISpanParsable<ColorBgra64>
        , IParsable<ColorBgra64>
    {
        // `bgra` is the packed 64-bit BGRA value as it appears in memory,
        // component 0 = blue (least significant word)
        // component 1 = green
        // component 2 = red
        // component 3 = alpha
        private ulong bgra;

        /// <summary>
        /// The blue component.
        /// </summary>
        public ushort B
        {
            // Each setter stores the packed value returned by ColorComponentUtil with the new word
            // in place, so the other three channels are carried over from the current bgra.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent0(bgra);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => bgra = ColorComponentUtil.SetComponent0(bgra, value);
        }

        /// <summary>
        /// The green component.
        /// </summary>
        public ushort G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent1(bgra);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => bgra = ColorComponentUtil.SetComponent1(bgra, value);
        }

        /// <summary>
        /// The red component.
        /// </summary>
        public ushort R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent2(bgra);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => bgra = ColorComponentUtil.SetComponent2(bgra, value);
        }

        /// <summary>
        /// The alpha component.
        /// </summary>
        public ushort A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => ColorComponentUtil.GetComponent3(bgra);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => bgra = ColorComponentUtil.SetComponent3(bgra, value);
        }

        /// <summary>
        /// The packed BGRA value. The least significant word is B,
        /// then G, then R, then A.
        /// </summary>
        public ulong Bgra
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => bgra;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => bgra = value;
        }

        /// <summary>
        /// The color channels (B, G, R) after dropping the A.
        /// </summary>
        public readonly ColorBgr48 Bgr
        {
            // The mask keeps the low 48 bits, the B, G and R words, and drops the alpha word. For
            // example, 0xFFFF000300020001 becomes 0x000300020001, giving B = 1, G = 2, R = 3.
            // Because the mask clears the top word, the sign of the intermediate long has no
            // effect.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ColorBgr48.FromInt48((long)Bgra & 0xFFFFFFFFFFFFL);
        }
        /// <summary>
        /// Gets or sets the channel at the given <paramref name="index"/>.
        /// </summary>
        /// <param name="index">The index of the channel: 0 = B, 1 = G, 2 = R, 3 = A.</param>
        public ushort this[int index]
        {
            // The struct is viewed as a span of its own 8 bytes, recast as four ushorts, so index
            // 0 is the lowest-addressed word. That word is B only under the little-endian layout
            // described above. An index outside 0 to 3 throws, as span indexing does. The setter
            // writes through ref this, so it changes only the instance it is called on.
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorBgra64, ushort>()[index];
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorBgra64, ushort>()[index] = value;
        }

        public readonly ushort Intensity
        {
            // The weights 7471, 38470 and 19595 are 0.114, 0.587 and 0.299 scaled by 65536, and
            // they sum to exactly 65536, so shifting by 16 yields a weighted average. For white,
            // 65535 × 65536 = 4294901760 exceeds int.MaxValue and wraps negative in int
            // arithmetic. The unsigned shift >>> reads those bits as unsigned and still returns
            // 65535.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ushort)((7471 * B + 38470 * G + 19595 * R) >>> 16);
        }

        public readonly float IntensityFloat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (0.114f * B + 0.587f * G + 0.299f * R) / 65535f;
        }

        #region Conversions

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorBgra64(ulong bgra)
        {
            // The bits are reinterpreted with no conversion, so the low word of the ulong becomes
            // B.
            return FromUInt64(bgra);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ulong(ColorBgra64 color)
        {
            return color.Bgra;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorGray8 color)
        {
            // One widened gray value fills all three color channels, and alpha is opaque because
            // ColorGray8 has no alpha.
            ushort gray = ColorComponentUtil.Convert8UTo16U(color.Intensity);
            return new ColorBgra64(gray, gray, gray, 65535);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorGray16 color)
        {
            return new ColorBgra64(color.Intensity, color.Intensity, color.Intensity, 65535);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorBgr24 color)
        {
            return ColorBgra64.FromBgra(
                ColorComponentUtil.Convert8UTo16U(color.B),
                ColorComponentUtil.Convert8UTo16U(color.G),
                ColorComponentUtil.Convert8UTo16U(color.R),
                65535);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorBgra64(ColorBgr32 color)
        {
            // The color goes through ColorBgra32 and then the ColorBgra32 operator below, which
            // widens every channel, including whatever alpha that conversion yields.
            return (ColorBgra64)(ColorBgra32)color;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorBgr48 color)
        {
            // The OR writes 0xFFFF into the top word, so the result is opaque, while the three
            // color words come from the low 48 bits of color.Bgr.
            return FromUInt64(color.Bgr | 0xFFFF000000000000UL);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorBgra32 color)
        {
            // All four channels, alpha included, are widened from 8 to 16 bits, so transparency is
            // kept instead of being forced to opaque.
            return FromBgra(
                ColorComponentUtil.Convert8UTo16U(color.B),
                ColorComponentUtil.Convert8UTo16U(color.G),
                ColorComponentUtil.Convert8UTo16U(color.R),
                ColorComponentUtil.Convert8UTo16U(color.A));
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(Color color)
        {
            // Like the other routed conversions, this reuses the ColorBgra32 path for the
            // 8-to-16-bit widening.
            return (ColorBgra64)(ColorBgra32)color;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorRgb24 color)
        {
            // Reordering RGB to BGR happens in the ColorBgr24 conversion, and the ColorBgr24
            // operator above then widens the channels and sets alpha to 65535.
            return (ColorBgra64)(ColorBgr24)color;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorBgra64(ColorRgb32 color)
        {
            return (ColorBgra64)(ColorBgr32)color;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorRgb48 color)
        {
            // The ColorBgr48 step reorders the channels at full 16-bit width, and the operator
            // above adds an opaque alpha.
            return (ColorBgra64)(ColorBgr48)color;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorRgba32 color)
        {
            return (ColorBgra64)(ColorBgra32)color;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorBgra64(ColorRgba64 color)
        {
            // The packed RGBA words are rearranged into this type's BGRA order in one ulong
            // operation, with no per-channel unpacking.
            return ColorBgra64.FromUInt64(ColorComponentUtil.XyzwToZyxw(color.Rgba));
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorBgra64"/> struct.
        /// </summary>
        /// <param name="b">The blue component.</param>
        /// <param name="g">The green component.</param>
        /// <param name="r">The red component.</param>
        /// <param name="a">The alpha component.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra64(ushort b, ushort g, ushort r, ushort a)
        {
            // B goes into the least significant word and A into the most significant, matching the
            // layout described on the bgra field.
            bgra = ColorComponentUtil.XyzwToUInt64(b, g, r, a);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorBgra64"/> struct.
        /// </summary>
        /// <param name="bgr">The color.</param>
        /// <param name="a">The alpha component.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra64(ColorBgr48 bgr, ushort a)
        {
            // Alpha is shifted into bits 48 to 63 and ORed onto the color words. For example, a =
            // 0x8000 contributes 0x8000000000000000.
            bgra = bgr.Bgr | (((ulong)a) << 48);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorBgra64"/> struct.
        /// </summary>
        /// <param name="bgra">The color as a BGRA packed 64-bit value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra64(ulong bgra)
        {
            this.bgra = bgra;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra64 FromBgra(ushort b, ushort g, ushort r, ushort a)
        {
            // SkipInit skips zeroing the result because the single field is assigned on the next
            // line. Any field added to this struct would be left uninitialized here unless it is
            // also assigned.
            Unsafe.SkipInit(out ColorBgra64 result);
            result.bgra = ColorComponentUtil.XyzwToUInt64(b, g, r, a);
            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra64 FromUInt64(ulong bgra)
        {
            Unsafe.SkipInit(out ColorBgra64 result);
            result.bgra = bgra;
            return result;
        }
        #endregion

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly ColorPbgra64 ToPremultiplied()
        {
            // Each color channel is multiplied by A in uint arithmetic. The largest product, 65535
            // × 65535 = 4294836225, fits in a uint, and dividing by 65535 rescales it. For
            // example, B = 65535 with A = 32768 gives 32768. A = 0 turns every color channel to 0,
            // and alpha itself is passed through unchanged.
            return ColorPbgra64.FromBgra(
                (ushort)UInt32Util.FastDivideBy65535(B * (uint)A),
                (ushort)UInt32Util.FastDivideBy65535(G * (uint)A),
                (ushort)UInt32Util.FastDivideBy65535(R * (uint)A),
                A);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra64 Ceiling(ColorRgba128Float color)
        {
            // Each float channel is scaled to 0 to 65535, rounded up, and clamped before the cast,
            // so inputs above 1 saturate at 65535 and negative inputs give 0. For example, 0.5 ×
            // 65535 = 32767.5 becomes 32768.
            return FromBgra(
                (ushort)Math.Clamp(MathF.Ceiling(color.B * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Ceiling(color.G * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Ceiling(color.R * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Ceiling(color.A * 65535f), 0f, 65535f));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra64 Floor(ColorRgba128Float color)
        {
            // This rounds down, so 32767.5 becomes 32767. As in Ceiling, clamping before the cast
            // keeps the value in the ushort range.
            return FromBgra(
                (ushort)Math.Clamp(MathF.Floor(color.B * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Floor(color.G * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Floor(color.R * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Floor(color.A * 65535f), 0f, 65535f));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra64 Round(ColorRgba128Float color, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // The default AwayFromZero mode sends 32767.5 to 32768. ToEven gives the same result
            // here because 32768 is even, but the two modes differ on other midpoints, such as
            // 32766.5.
            return FromBgra(
                (ushort)Math.Clamp(MathF.Round(color.B * 65535f, mode), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Round(color.G * 65535f, mode), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Round(color.R * 65535f, mode), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Round(color.A * 65535f, mode), 0f, 65535f));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra64 Truncate(ColorRgba128Float color)
        {
            // For non-negative inputs this matches Floor, so 32767.5 becomes 32767. Negative
            // inputs clamp to 0 either way.
            return FromBgra(
                (ushort)Math.Clamp(MathF.Truncate(color.B * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Truncate(color.G * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Truncate(color.R * 65535f), 0f, 65535f),
                (ushort)Math.Clamp(MathF.Truncate(color.A * 65535f), 0f, 65535f));
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorBgra64 other)
        {
            // Equality compares the whole packed value, so two fully transparent colors with
            // different B, G or R are not equal.
            return this == other;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorBgra64 a, ColorBgra64 b)
        {
            return a.bgra == b.bgra;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorBgra64 a, ColorBgra64 b)
        {
            return !(a == b);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // The hash comes from the same packed value that == compares, which keeps GetHashCode
            // consistent with Equals.
            return Bgra.GetHashCode();
        }

        public override readonly string ToString()
        {
            // The invariant culture fixes how the numbers are formatted. The output lists B, G, R,
            // A in the same order TryParse reads them; for example, opaque blue prints as "65535,
            // 0, 0, 65535".
            IFormatProvider cultureInfo = CultureInfo.InvariantCulture;
            return string.Create(
                cultureInfo,
                $"{B}, {G}, {R}, {A}");
        }

        public static ColorBgra64 Parse(ReadOnlySpan<char> s)
        {
            if (TryParse(s, out ColorBgra64 result))
            {
                return result;
            }
            else
            {
                // The message includes the rejected input text to help diagnose the bad value.
                string message = $"Input string '{s}' was not in a correct format for a {nameof(ColorBgra64)}.";
                throw new FormatException(message);
            }
        }

        public static ColorBgra64 Parse(string s)
        {
            // A null string becomes an empty span through AsSpan, so TryParse returns false and
            // this method throws FormatException, not ArgumentNullException.
            return Parse(s.AsSpan());
        }

        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorBgra64 result)
        {
            // Empty input is rejected before a tokenizer is created.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            // Tokens are read in B, G, R, A order, and the && chain stops at the first token that
            // is missing or does not parse as a ushort. This method does not check for any text
            // after the fourth token.
            TokenizerHelper th = new(s, null);
            if (th.TryParseNextToken<ushort>(null, out ushort b)
                && th.TryParseNextToken<ushort>(null, out ushort g)
                && th.TryParseNextToken<ushort>(null, out ushort r)
                && th.TryParseNextToken<ushort>(null, out ushort a))
            {
                result = FromBgra(b, g, r, a);
                return true;
            }
            else
            {
                result = default;
                return false;
            }
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorBgra64 result)
        {
            // A null string reaches the span overload as an empty span and returns false.
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The format provider is ignored by this overload and the three below, so parsing behaves
        /// the same whatever culture a generic caller passes.
        /// </summary>
        static ColorBgra64 ISpanParsable<ColorBgra64>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorBgra64>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorBgra64 result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorBgra64>.TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ColorBgra64 result)
        {
            return TryParse(s, out result);
        }

        static ColorBgra64 IParsable<ColorBgra64>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        #region IPixelInfo<ColorBgra64> implementation
        /// <summary>
        /// The 64 bits and the 8 bytes from Unsafe.SizeOf&lt;ulong&gt; both match the single ulong
        /// field that makes up the struct.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel
            => 64;
        readonly int INaturalPixelInfo.BytesPerPixel
            => Unsafe.SizeOf<ulong>();

        readonly int IPixelInfo.ChannelCount
            => 4;
        readonly PixelFormat IPixelInfo.PixelFormat
            => PixelFormats.Bgra64;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation
            => PixelFormatNumericRepresentation.UnsignedInteger;
        readonly bool IPixelInfo.SupportsTransparency
            => true;
        #endregion

        /// <summary>
        /// Bgra matches the memory order of the packed words, with B at the lowest address.
        /// </summary>
        readonly RgbaFormat IRgbaPixelInfo.RgbaFormat
            => RgbaFormat.Bgra;

        readonly void IInternalImpl.InternalImplementationOnly() { }
    }
}
