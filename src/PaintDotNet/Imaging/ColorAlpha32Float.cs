using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using static System.FormattableString;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents a 32-bit floating point alpha pixel.
    /// </summary>
    public struct ColorAlpha32Float
        : INaturalPixelInfo<ColorAlpha32Float>,
            IEquatable<ColorAlpha32Float>
#if NET7_0_OR_GREATER
            ,
            ISpanParsable<ColorAlpha32Float>
#endif
    {
        /// <summary>
        /// Gets a <see cref="ColorAlpha32Float"/> that is opaque.
        /// </summary>
        public static ColorAlpha32Float Opaque
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new ColorAlpha32Float(1.0f);
        }

        /// <summary>
        /// Gets a <see cref="ColorAlpha32Float"/> that is transparent.
        /// </summary>
        public static ColorAlpha32Float Transparent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the alpha color component of the pixel.
        /// </summary>
        public float A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.a;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.a = value;
        }

        internal float a;

        /// <summary>
        /// Constructs a new alpha 32-bit floating point pixel with the given alpha value.
        /// </summary>
        /// <param name="a">The alpha value of the color.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorAlpha32Float(float a)
        {
            this.a = a;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorAlpha32Float(float value)
        {
            return new ColorAlpha32Float(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator float(ColorAlpha32Float color)
        {
            return color.A;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorAlpha32Float(ColorAlpha8 color)
        {
            return new ColorAlpha32Float(
                ColorComponentUtil.Convert8UTo32F(color.A));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorAlpha32Float(ColorAlpha16 color)
        {
            return new ColorAlpha32Float(
                ColorComponentUtil.Convert16UTo32F(color.A));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorAlpha32Float(ColorAlpha16Half color)
        {
            return new ColorAlpha32Float(
                (float)color.A);
        }

        /// <summary>
        /// Returns a value that indicates whether the current value
        /// is equal to a specified value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorAlpha32Float other)
        {
            return this.a.Equals(other.a);
        }

        /// <summary>
        /// Returns a value that indicates whether this instance
        /// is equal to a specified object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<ColorAlpha32Float, object>(this, obj);
        }

        /// <summary>
        /// Determines whether two specified ColorAlpha32Float instances have the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorAlpha32Float a, ColorAlpha32Float b)
        {
            return a.A == b.A;
        }

        /// <summary>
        /// Determines whether two specified ColorAlpha32Float instances have the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorAlpha32Float a, ColorAlpha32Float b)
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

        public static ColorAlpha32Float Parse(ReadOnlySpan<char> s)
        {
            if (TryParse(s, out var result))
            {
                return result;
            }
            else
            {
                throw new FormatException(Invariant($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorAlpha32Float)}."));
            }
        }

        public static ColorAlpha32Float Parse(string s)
        {
            return Parse(s.AsSpan());
        }

        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorAlpha32Float result)
        {
            if (Single.TryParse(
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
                result = new ColorAlpha32Float(value);
                return true;
            }

            result = default;
            return false;
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorAlpha32Float result)
        {
            return TryParse(s.AsSpan(), out result);
        }

        static ColorAlpha32Float ISpanParsable<ColorAlpha32Float>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorAlpha32Float>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorAlpha32Float result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorAlpha32Float>.TryParse(string? s, IFormatProvider? provider, out ColorAlpha32Float result)
        {
            return TryParse(s!, out result);
        }

        static ColorAlpha32Float IParsable<ColorAlpha32Float>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        readonly int IPixelInfo.BitsPerPixel => 32;

        readonly int INaturalPixelInfo.BytesPerPixel => 4;

        readonly int IPixelInfo.ChannelCount => 1;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Alpha32Float;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;

        readonly bool IPixelInfo.SupportsTransparency => true;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
