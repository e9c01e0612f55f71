using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Four-channel (RGBA) 128-bit (32 bits per channel) floating-point pixel with channel ordering PRGBA, using
    /// premultiplied alpha.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct ColorPrgba128Float
        : INaturalPixelInfo<ColorPrgba128Float>
        , IRgbaPixelInfo<ColorPrgba128Float>
    {
        /// <summary>
        /// The fields must stay r, g, b, a in this order with no other fields. The indexer, the bit
        /// casts to and from Vector4, Vector128 and Vector4Float, and the 16-byte size reported
        /// below all rely on this layout. The casts reinterpret the bits without converting them,
        /// so r lands in the first vector lane and a in the last.
        /// </summary>
        internal float r;
        internal float g;
        internal float b;
        internal float a;

        /// <summary>
        /// Gets the color value for fully-transparent pixel data.
        /// </summary>
        /// <remarks>
        /// This is equivalent to (0.0f, 0.0f, 0.0f, 0.0f).
        /// </remarks>
        public static ColorPrgba128Float Transparent
        {
            // The default value has every channel at zero, which is the premultiplied form of any
            // fully transparent colour.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <inheritdoc cref="ColorPrgba32.R"/>
        public float R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.r;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.r = value;
        }

        /// <inheritdoc cref="ColorPrgba32.G"/>
        public float G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.g;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.g = value;
        }

        /// <inheritdoc cref="ColorPrgba32.B"/>
        public float B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.b;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.b = value;
        }

        /// <inheritdoc cref="ColorPrgba32.A"/>
        public float A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.a;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.a = value;
        }

        /// <summary>
        /// Gets or sets the channel value at the specified index.
        /// </summary>
        /// <param name="index">The channel's zero-based index.</param>
        /// <exception cref="IndexOutOfRangeException">The index was outside the bounds of the pixel.</exception>
        public unsafe float this[int index]
        {
            // The struct is read as four consecutive floats, so index 0 to 3 map to r, g, b and a
            // in field order. Any other index throws from the span indexer.
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorPrgba128Float, float>()[index];
            // The write goes through a span over this instance, so the setter changes the value in
            // place and needs a writable variable, not a copy.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorPrgba128Float, float>()[index] = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPrgba128Float"/> structure.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorPrgba128Float(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorPrgba128Float other) => this.r.Equals(other.r) && this.g.Equals(other.g) && this.b.Equals(other.b) && this.a.Equals(other.a);

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Equals uses float.Equals, which treats NaN channels as equal, but this operator uses
        /// IEEE comparison. A colour holding a NaN is therefore never == to itself, while Equals on
        /// the same pair still returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorPrgba128Float lhs, ColorPrgba128Float rhs) => lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorPrgba128Float lhs, ColorPrgba128Float rhs) => !(lhs == rhs);

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(this.r.GetHashCode(), this.g.GetHashCode(), this.b.GetHashCode(), this.a.GetHashCode());

        /// <summary>
        /// Explicitly converts a <see cref="ColorPrgba128Float"/> instance to <see cref="Vector4"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector4(ColorPrgba128Float color) => Unsafe.BitCast<ColorPrgba128Float, Vector4>(color);

        /// <summary>
        /// Explicitly converts a <see cref="ColorPrgba128Float"/> instance to <see cref="Vector128{Single}"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector128<float>(ColorPrgba128Float color) => Unsafe.BitCast<ColorPrgba128Float, Vector128<float>>(color);

        /// <summary>
        /// Explicitly converts a <see cref="ColorPrgba128Float"/> instance to <see cref="Vector4Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector4Float(ColorPrgba128Float color) => Unsafe.BitCast<ColorPrgba128Float, Vector4Float>(color);

        /// <summary>
        /// Explicitly converts a <see cref="Vector4"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorPrgba128Float(Vector4 vector) => Unsafe.BitCast<Vector4, ColorPrgba128Float>(vector);

        /// <summary>
        /// Explicitly converts a <see cref="Vector128{Single}"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorPrgba128Float(Vector128<float> vector) => Unsafe.BitCast<Vector128<float>, ColorPrgba128Float>(vector);

        /// <summary>
        /// Explicitly converts a <see cref="Vector4Float"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorPrgba128Float(Vector4Float vector) => Unsafe.BitCast<Vector4Float, ColorPrgba128Float>(vector);

        /// <summary>
        /// Implicitly converts a <see cref="ColorGray8"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorGray8 color)
        {
            // Opaque sources get alpha 1.0. With full alpha the premultiplied channels equal the
            // straight ones, so no multiplication is needed.
            var intensity = ColorComponentUtil.Convert8UTo32F(color.Intensity);
            return new(intensity, intensity, intensity, 1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorGray16"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorGray16 color)
        {
            var intensity = ColorComponentUtil.Convert16UTo32F(color.Intensity);
            return new(intensity, intensity, intensity, 1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorGray16Half"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorGray16Half color)
        {
            // Widening Half to float is exact, so unlike the 8-bit and 16-bit integer paths, no
            // rescaling or rounding happens here.
            var intensity = (float)color.Intensity;
            return new(intensity, intensity, intensity, 1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorGray32Float"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorGray32Float color)
        {
            var intensity = color.Intensity;
            return new(intensity, intensity, intensity, 1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorBgr24"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorBgr24 color)
        {
            // Channels are taken by name, so the source's B, G, R storage order does not carry
            // over into the R, G, B order here.
            return new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorBgr48"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorBgr48 color)
        {
            return new(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorPbgra32"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPbgra32 color)
        {
            // The source is already premultiplied, so each channel is only rescaled to float. No
            // alpha multiplication is applied.
            return new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                ColorComponentUtil.Convert8UTo32F(color.A));
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorPbgra64"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPbgra64 color)
        {
            return new(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                ColorComponentUtil.Convert16UTo32F(color.A));
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorPrgba32"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPrgba32 color)
        {
            return new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                ColorComponentUtil.Convert8UTo32F(color.A));
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorPrgba64"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPrgba64 color)
        {
            return new(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                ColorComponentUtil.Convert16UTo32F(color.A));
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorPrgba64Half"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPrgba64Half color)
        {
            return new(
                (float)color.R,
                (float)color.G,
                (float)color.B,
                (float)color.A);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorRgb24"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorRgb24 color)
        {
            return new(
                ColorComponentUtil.Convert8UTo32F(color.R),
                ColorComponentUtil.Convert8UTo32F(color.G),
                ColorComponentUtil.Convert8UTo32F(color.B),
                1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorRgb48"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorRgb48 color)
        {
            return new(
                ColorComponentUtil.Convert16UTo32F(color.R),
                ColorComponentUtil.Convert16UTo32F(color.G),
                ColorComponentUtil.Convert16UTo32F(color.B),
                1.0f);
        }

        /// <summary>
        /// Implicitly converts a <see cref="ColorRgb48Half"/> instance to <see cref="ColorPrgba128Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorRgb48Half color)
        {
            return new(
                (float)color.R,
                (float)color.G,
                (float)color.B,
                1.0f);
        }

        /// <summary>
        /// Gets this color's unpremultiplied value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly ColorRgba128Float ToUnpremultiplied()
        {
            // Zero alpha carries no colour, and dividing by it would give infinities or NaN, so
            // all four channels come back as zero. A NaN alpha fails this test, goes through the
            // division and spreads NaN into the result.
            if (this.a == 0.0f)
            {
                return default;
            }
            else
            {
                // The reciprocal is taken once in double precision and applied to each colour
                // channel, and alpha is kept. For example, r 0.25 with a 0.5 gives invA 2.0 and r
                // 0.5. Results are not clamped, so a colour channel larger than alpha yields more
                // than 1.0.
                var invA = 1.0 / this.a;
                return new ColorRgba128Float((float)(this.r * invA), (float)(this.g * invA), (float)(this.b * invA), this.a);
            }
        }

        /// <inheritdoc cref="ColorPrgba32.ToString"/>
        public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{R}, {G}, {B}, {A}");

        /// <inheritdoc cref="ISpanParsable{T}.Parse(ReadOnlySpan{char}, IFormatProvider?)"/>
        public static ColorPrgba128Float Parse(ReadOnlySpan<char> s)
        {
            if (!TryParse(s, out var result))
            {
                // The message includes the input text, which is copied into a string because a
                // span cannot be kept inside the exception.
                throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorPrgba128Float)}.");
            }

            return result;
        }

        /// <inheritdoc cref="IParsable{T}.Parse(string, IFormatProvider?)"/>
        public static ColorPrgba128Float Parse(string s) => Parse(s.AsSpan());

        /// <inheritdoc cref="ColorPrgba32.TryParse(ReadOnlySpan{char}, out ColorPrgba32)"/>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorPrgba128Float result)
        {
            // Empty input fails at once with the transparent default. A null string reaches this
            // point as an empty span through AsSpan, so it fails the same way.
            if (s.IsEmpty)
            {
                result = default;
                return false;
            }

            var th = new TokenizerHelper(s);

            // The four tokens are read in r, g, b, a order, with a null format provider for each.
            // The && chain stops at the first token that fails, and any failure leaves result at
            // the transparent default.
            if (th.TryParseNextToken<float>(null, out var r)
                && th.TryParseNextToken<float>(null, out var g)
                && th.TryParseNextToken<float>(null, out var b)
                && th.TryParseNextToken<float>(null, out var a))
            {
                result = new(r, g, b, a);
                return true;
            }

            result = default;
            return false;
        }

        /// <inheritdoc cref="ColorPrgba32.TryParse(string, out ColorPrgba32)"/>
        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorPrgba128Float result) => TryParse(s.AsSpan(), out result);

        /// <summary>
        /// The provider argument is ignored, and parsing always follows the fixed rules of Parse
        /// and TryParse above.
        /// </summary>
        static ColorPrgba128Float ISpanParsable<ColorPrgba128Float>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

        static bool ISpanParsable<ColorPrgba128Float>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorPrgba128Float result) => TryParse(s, out result);
        /// <summary>
        /// A null string is accepted here and yields false, because AsSpan turns it into an empty
        /// span.
        /// </summary>
        static bool IParsable<ColorPrgba128Float>.TryParse(string? s, IFormatProvider? provider, out ColorPrgba128Float result) => TryParse(s, out result);
        static ColorPrgba128Float IParsable<ColorPrgba128Float>.Parse(string s, IFormatProvider? provider) => Parse(s);

        #region IPixelInfo

        /// <summary>
        /// 128 bits and 16 bytes are four 32-bit floats. These must match the struct size that the
        /// bit casts and the indexer assume.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 128;

        readonly int INaturalPixelInfo.BytesPerPixel => 16;

        readonly int IPixelInfo.ChannelCount => 4;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Prgba128Float;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;

        readonly bool IPixelInfo.SupportsTransparency => true;

        readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Prgba;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }

        #endregion
    }
}
