using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using static System.FormattableString;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents an unsigned 16-bit alpha pixel.
    /// </summary>
    public struct ColorAlpha16
        : INaturalPixelInfo<ColorAlpha16>,
            IEquatable<ColorAlpha16>,
            ISpanParsable<ColorAlpha16>
    {
        /// <summary>
        /// Gets a pixel color that is opaque.
        /// </summary>
        public static ColorAlpha16 Opaque
        {
            // Full scale, so 65535 means fully opaque and 0 means fully transparent.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new ColorAlpha16(ushort.MaxValue);
        }

        /// <summary>
        /// Gets a pixel color that is transparent.
        /// </summary>
        public static ColorAlpha16 Transparent
        {
            // The default struct has a zero component, which makes it fully transparent.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets or sets the alpha component of the pixel color.
        /// </summary>
        public ushort A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.a;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.a = value;
        }

        internal ushort a;

        /// <summary>
        /// Constructs a new alpha 16-bit pixel with the given alpha component.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorAlpha16(ushort a)
        {
            this.a = a;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorAlpha16(ushort value)
        {
            return new ColorAlpha16(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ushort(ColorAlpha16 color)
        {
            return color.A;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorAlpha16(ColorAlpha8 color)
        {
            // Widening from 8 bits, so the full range maps onto the full range, with 0 staying
            // transparent and 255 becoming fully opaque.
            return new ColorAlpha16(
                ColorComponentUtil.Convert8UTo16U(color.A));
        }

        /// <summary>
        /// Returns a value that indicates whether the current value
        /// is equal to a specified value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(ColorAlpha16 other)
        {
            return this == other;
        }

        /// <summary>
        /// Returns a value that indicates whether this instance
        /// is equal to a specified object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<ColorAlpha16, object>(this, obj);
        }

        /// <summary>
        /// Determines whether two specified ColorAlpha16 instances have the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorAlpha16 a, ColorAlpha16 b)
        {
            return a.A == b.A;
        }

        /// <summary>
        /// Determines whether two specified ColorAlpha16 instances have the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorAlpha16 a, ColorAlpha16 b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Hashes the raw component so that values which are equal under == always share a hash
            // code.
            return this.a.GetHashCode();
        }

        /// <summary>
        /// Returns the alpha value of this instance as an invariant-culture string.
        /// </summary>
        public override readonly string ToString()
        {
            // The invariant culture gives output that Parse reads back to the same value, for
            // example 65535 gives "65535".
            return this.a.ToString(CultureInfo.InvariantCulture);
        }

        public static ColorAlpha16 Parse(ReadOnlySpan<char> s)
        {
            if (TryParse(s, out var result))
            {
                return result;
            }
            else
            {
                // Parse and the string overloads all route through TryParse, so every entry point
                // accepts the same input.
                throw new FormatException(Invariant($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorAlpha16)}."));
            }
        }

        public static ColorAlpha16 Parse(string s)
        {
            return Parse(s.AsSpan());
        }

        /// <summary>
        /// Accepts only whole numbers from 0 to 65535 in the invariant culture, with leading and
        /// trailing white space and a leading sign allowed. Values out of range, decimals or empty
        /// input return false with a transparent result instead of throwing.
        /// </summary>
        public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorAlpha16 result)
        {
            if (UInt16.TryParse(
                s,
                NumberStyles.Integer,
                CultureInfo.InvariantCulture,
                out var value))
            {
                result = new ColorAlpha16(value);
                return true;
            }

            result = default;
            return false;
        }

        public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorAlpha16 result)
        {
            return TryParse(s.AsSpan(), out result);
        }

        /// <summary>
        /// The format provider is ignored here and below, and parsing always uses the invariant
        /// culture to match ToString.
        /// </summary>
        static ColorAlpha16 ISpanParsable<ColorAlpha16>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        static bool ISpanParsable<ColorAlpha16>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorAlpha16 result)
        {
            return TryParse(s, out result);
        }

        static bool IParsable<ColorAlpha16>.TryParse(string? s, IFormatProvider? provider, out ColorAlpha16 result)
        {
            // A null string is passed on unchecked, so this behaves like the string overload when
            // given null.
            return TryParse(s!, out result);
        }

        static ColorAlpha16 IParsable<ColorAlpha16>.Parse(string s, IFormatProvider? provider)
        {
            return Parse(s);
        }

        /// <summary>
        /// One 16-bit channel fills two bytes per pixel with no padding.
        /// </summary>
        readonly int IPixelInfo.BitsPerPixel => 16;

        readonly int INaturalPixelInfo.BytesPerPixel => 2;

        readonly int IPixelInfo.ChannelCount => 1;

        readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Alpha16;

        readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

        readonly bool IPixelInfo.SupportsTransparency => true;

        readonly void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
