using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using static System.FormattableString;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents a 16-bit floating point alpha pixel.
    /// </summary>
    public struct ColorAlpha16Half
        : INaturalPixelInfo<ColorAlpha16Half>,
            IEquatable<ColorAlpha16Half>
#if NET7_0_OR_GREATER
            ,
            ISpanParsable<ColorAlpha16Half>
#endif
    {
        /// <summary>
        /// Gets a <see cref="ColorAlpha16Half"/> that is opaque.
        /// </summary>
        public static ColorAlpha16Half Opaque
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new ColorAlpha16Half(Half.One);
        }

        /// <summary>
        /// Gets a <see cref="ColorAlpha16Half"/> that is transparent.
        /// </summary>
        public static ColorAlpha16Half Transparent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the alpha color component of the pixel.
        /// </summary>
        public Half A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.a;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.a = value;
        }

        internal Half a;

        /// <summary>
        /// Constructs a new alpha 16-bit floating point
        /// pixel with the given alpha.
        /// </summary>
        /// <param name="a">The alpha value of the color.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorAlpha16Half(Half a)
        {
            this.a = a;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorAlpha16Half(Half value)
        {
            return new ColorAlpha16Half(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Half(ColorAlpha16Half color)
        {
            return color.A;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorAlpha16Half(ColorAlpha8 color)
        {
            return new ColorAlpha16Half(
                ColorComponentUtil.Convert8UTo16F(color.A));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorAlpha16Half(ColorAlpha16 color)
        {
            return new ColorAlpha16Half(
                ColorComponentUtil.Convert16UTo16F(color.A));
        }

        /// <summary>
        /// Returns a value that indicates whether the current value
        /// is equal to a specified value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorAlpha16Half other)
        {
            return this.a.Equals(other.A);
        }

        /// <summary>
        /// Returns a value that indicates whether this instance
        /// is equal to a specified object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<ColorAlpha16Half, object>(this, obj);
        }

        /// <summary>
        /// Determines whether two specified ColorAlpha16Half instances have the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorAlpha16Half a, ColorAlpha16Half b)
        {
            return a.A == b.A;
        }

        /// <summary>
        /// Determines whether two specified ColorAlpha16Half instances have the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorAlpha16Half a, ColorAlpha16Half b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            return this.a.GetHashCode();
        }

        /// <summary>
        /// Returns the alpha value of this instance as an invariant-culture string.
        /// </summary>
        public override readonly string ToString()
        {
            return this.a.ToString(CultureInfo.InvariantCulture);
        }

        public static ColorAlpha16Half Parse(ReadOnlySpan<char> s)
        {
            if (TryParse(s, out var result))
            {
                return result;
            }
            else
            {
                throw new FormatException(Invariant($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorAlpha16Half)}."));
            }
        }

        public static ColorAlpha16Half Parse(string s)
        {
            return Parse(s.AsSpan());
        }

        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorAlpha16Half result)
        {
            if (Half.TryParse(
                s,
                NumberStyles.AllowLeadingWhite
                    | NumberStyles.AllowTrailingWhite
                    | NumberStyles.AllowLeadingSign
                    | NumberStyles.AllowDecimalPoint
                    | NumberStyles.AllowThousands
                    | NumberStyles.AllowExponent,
                CultureInfo.InvariantCulture,
                out var value))
            {
                result = new ColorAlpha16Half(value);
                return true;
            }

            result = default;
            return false;
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorAlpha16Half result)
        {
            return TryParse(s.AsSpan(), out result);
        }

        static ColorAlpha16Half ISpanParsable<ColorAlpha16Half>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorAlpha16Half>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorAlpha16Half result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorAlpha16Half>.TryParse(string? s, IFormatProvider? provider, out ColorAlpha16Half result)
        {
            return TryParse(s!, out result);
        }

        static ColorAlpha16Half IParsable<ColorAlpha16Half>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        readonly int IPixelInfo.BitsPerPixel => 16;

        readonly int INaturalPixelInfo.BytesPerPixel => 2;

        readonly int IPixelInfo.ChannelCount => 1;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Alpha16Half;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;

        readonly bool IPixelInfo.SupportsTransparency => true;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
