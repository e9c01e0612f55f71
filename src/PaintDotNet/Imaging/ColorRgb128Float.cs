/*
 * Holds a pixel as four 32-bit floats (red, green, blue and a fourth value X) and converts it to
 * and from other pixel formats, vectors and text. The three-component constructor sets X to 1.
 * Conversions from 8-bit and 16-bit integer formats go through ColorComponentUtil, half-precision
 * sources are widened by cast, and vector and RGBA casts reinterpret the 16 bytes directly. Text
 * is written as "R, G, B, X" in invariant culture, and parsing takes three floats plus an optional
 * fourth that defaults X to 1. The pixel metadata reports three channels and no transparency,
 * although X is stored, compared and hashed.
 */
#nullable enable

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging
{
    [Serializable]
    public struct ColorRgb128Float
        : INaturalPixelInfo<ColorRgb128Float>
        , IEquatable<ColorRgb128Float>
        , ISpanParsable<ColorRgb128Float>
    {
        /// <summary>
        /// The field order r, g, b, x is what the indexer and the Unsafe.BitCast conversions rely
        /// on: float 0 is r and float 3 is x. Reordering or adding fields changes every one of
        /// them.
        /// </summary>
        internal float r;
        internal float g;
        internal float b;
        internal float x;

        public float R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => r;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => r = value;
        }

        public float G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => g;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => g = value;
        }

        public float B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => b;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => b = value;
        }

        public float X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => x;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        /// <summary>
        /// Drops X and keeps only the three colour components.
        /// </summary>
        public readonly ColorRgb96Float Rgb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(r, g, b);
        }

        public float this[int index]
        {
            // Views this struct as a span of four floats, so index 0..3 maps to R, G, B, X. Any
            // other index throws IndexOutOfRangeException from the span indexer. The setter writes
            // through a span over this, so it changes the instance in place.
            readonly get => System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgb128Float, float>()[index];
            set => System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgb128Float, float>()[index] = value;
        }

        /// <summary>
        /// Weighted sum of 0.299 R, 0.587 G and 0.114 B. The weights add up to 1, so white (1,1,1)
        /// gives 1 and pure red gives 0.299. X plays no part.
        /// </summary>
        public readonly float Intensity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => 0.114f * B + 0.587f * G + 0.299f * R;
        }

        /// <summary>
        /// X becomes 1 here, so every conversion below that passes three components also yields X =
        /// 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb128Float(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.x = 1.0f;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb128Float(float r, float g, float b, float x)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.x = x;
        }

        /// <summary>
        /// Uses float.Equals, which treats NaN as equal to NaN. The == operator below uses float
        /// ==, where NaN never equals itself, so the two can disagree when a component is NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorRgb128Float other) =>
            r.Equals(other.r) &&
            g.Equals(other.g) &&
            b.Equals(other.b) &&
            x.Equals(other.x);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) =>
            EquatableUtil.Equals(in this, obj);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgb128Float lhs, ColorRgb128Float rhs) =>
            lhs.r == rhs.r &&
            lhs.g == rhs.g &&
            lhs.b == rhs.b &&
            lhs.x == rhs.x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgb128Float lhs, ColorRgb128Float rhs) =>
            !(lhs == rhs);

        /// <summary>
        /// All four fields feed the hash, matching the four fields compared by Equals.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() =>
            HashCodeUtil.CombineHashCodes(r.GetHashCode(), g.GetHashCode(), b.GetHashCode(), x.GetHashCode());

        /// <summary>
        /// Bit-for-bit reinterpretation: r, g, b, x land in the vector's X, Y, Z, W with no
        /// scaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector4(ColorRgb128Float color) => Unsafe.BitCast<ColorRgb128Float, Vector4>(color);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator PaintDotNet.Rendering.Vector4Float(ColorRgb128Float color) => Unsafe.BitCast<ColorRgb128Float, PaintDotNet.Rendering.Vector4Float>(color);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb128Float(Vector4 vector) => Unsafe.BitCast<Vector4, ColorRgb128Float>(vector);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb128Float(PaintDotNet.Rendering.Vector4Float vector) => Unsafe.BitCast<PaintDotNet.Rendering.Vector4Float, ColorRgb128Float>(vector);

        /// <summary>
        /// The grey value is put into all three components. X is 1 because the three-argument
        /// constructor is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorGray8 color)
        {
            float intensity = ColorComponentUtil.Convert8UTo32F(color.Intensity);
            return new(intensity, intensity, intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorGray16 color)
        {
            float intensity = ColorComponentUtil.Convert16UTo32F(color.Intensity);
            return new(intensity, intensity, intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorGray16Half color)
        {
            // Widening a half to a float is exact, so no rounding happens here.
            float intensity = (float)color.Intensity;
            return new(intensity, intensity, intensity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorGray32Float color)
        {
            float intensity = color.Intensity;
            return new(intensity, intensity, intensity);
        }

        /// <summary>
        /// Components are read by name, so the source's blue-first byte order does not affect the
        /// result. X is 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorBgr24 color) =>
            new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B));

        /// <summary>
        /// Unlike the 24-bit conversion, the source's X byte is carried over as X instead of being
        /// set to 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb128Float(ColorBgr32 color) =>
            new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                ColorComponentUtil.Convert8UTo32F(color.X));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorBgr48 color) =>
            new(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorRgb24 color) =>
            new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb128Float(ColorRgb32 color) =>
            new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                ColorComponentUtil.Convert8UTo32F(color.X));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorRgb48 color) =>
            new(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorRgb48Half color) =>
            new(
                (float)color.R,
                (float)color.G,
                (float)color.B);

        /// <summary>
        /// The source's X is converted like the colour components instead of being replaced by 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorRgb64 color) =>
            new(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                ColorComponentUtil.Convert16UTo32F(color.X));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorRgb64Half color) =>
            new(
                (float)color.R,
                (float)color.G,
                (float)color.B,
                (float)color.X);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb128Float(ColorRgb96Float color) => new(color.R, color.G, color.B);

        /// <summary>
        /// Reinterprets the 16 bytes, so whatever float the source stores fourth ends up in X
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorRgb128Float(ColorRgba128Float color) => Unsafe.BitCast<ColorRgba128Float, ColorRgb128Float>(color);

        /// <summary>
        /// Invariant culture keeps the decimal point a period whatever the current culture, so (1,
        /// 0.5, 0) prints as "1, 0.5, 0, 1".
        /// </summary>
        public override readonly string ToString() =>
            string.Create(
                CultureInfo.InvariantCulture,
                $"{R}, {G}, {B}, {X}");

        /// <summary>
        /// Any input that TryParse rejects becomes a FormatException, and the message includes the
        /// input text.
        /// </summary>
        public static ColorRgb128Float Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out var result))
            {
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb128Float)}.");
            }

            return result!;
        }

        /// <summary>
        /// A null string becomes an empty span, so Parse(null) fails with FormatException rather
        /// than ArgumentNullException.
        /// </summary>
        public static ColorRgb128Float Parse(string s) => Parse(s.AsSpan());

        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb128Float result)
        {
            // Empty input fails at once with a default (all-zero) result.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            var helper = new TokenizerHelper(s, null);

            // The checks short-circuit, so if any of the first three tokens is missing or not a
            // float, parsing fails.
            if (helper.TryParseNextToken<float>(null, out float r)
                && helper.TryParseNextToken<float>(null, out float g)
                && helper.TryParseNextToken<float>(null, out float b))
            {
                // The fourth token is optional. "0.2, 0.4, 0.6" gives X = 1. Tokens after the
                // fourth are never read here.
                if (!helper.TryParseNextToken<float>(null, out float x))
                {
                    x = 1.0f;
                }

                result = new ColorRgb128Float(r, g, b, x);
                return true;
            }

            result = default;
            return false;
        }

        /// <summary>
        /// A null string gives an empty span and therefore returns false.
        /// </summary>
        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorRgb128Float result) =>
            TryParse(s.AsSpan(), out result);

        /// <summary>
        /// The format provider is ignored in each of these interface forms, and tokens are parsed
        /// the same way as in the public overloads.
        /// </summary>
        static ColorRgb128Float ISpanParsable<ColorRgb128Float>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

        static bool ISpanParsable<ColorRgb128Float>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb128Float result) => TryParse(s, out result);

        static bool IParsable<ColorRgb128Float>.TryParse(string? s, IFormatProvider? provider, out ColorRgb128Float result) => TryParse(s!, out result);

        static ColorRgb128Float IParsable<ColorRgb128Float>.Parse(string s, IFormatProvider? provider) => Parse(s);

        /// <summary>
        /// Size covers all four floats (4 × 32 bits = 128, 16 bytes), while the channel count and
        /// transparency flag below treat X as neither a channel nor alpha.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 128;
        readonly int INaturalPixelInfo.BytesPerPixel => 16;
        readonly int IPixelInfo.ChannelCount => 3;
        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb128Float;
        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;
        readonly bool IPixelInfo.SupportsTransparency => false;

        /// <summary>
        /// Has an empty body and adds no behaviour beyond implementing the interface member.
        /// </summary>
        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
