using PaintDotNet.Diagnostics;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents a width and height for Int32 operations.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<SizeInt32>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<SizeInt32>))]
    [DebuggerDisplay("{width},{height}")]
    public struct SizeInt32
        : IEquatable<SizeInt32>
        , IFormattable
        , IParseString<SizeInt32>
    {
        /// <summary>
        /// One shared boxed default, equal to Zero, so callers that need an object don't box a new
        /// copy each time.
        /// </summary>
        private static readonly object boxedZero = default(SizeInt32);

        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return boxedZero ?? default(SizeInt32);
            }
        }

        public static SizeInt32 Empty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Built with an object initializer so the non-negative check is skipped. The
                // constructor and setters never allow a negative width, so this sentinel can't
                // match a real size. Its Area is negative, and both HasZeroArea and
                // HasPositiveArea are false.
                return new SizeInt32 { width = int.MinValue, height = int.MaxValue };
            }
        }

        public static SizeInt32 Max
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new SizeInt32(int.MaxValue, int.MaxValue);
            }
        }

        public static SizeInt32 Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new SizeInt32(0, 0);
            }
        }

        /// <summary>
        /// This goes through the checking constructor, so a System.Drawing.Size with a negative
        /// side throws even though the conversion is implicit.
        /// </summary>
        public static implicit operator SizeInt32(System.Drawing.Size size) =>
            new SizeInt32(size.Width, size.Height);

        public static implicit operator System.Drawing.Size(SizeInt32 size) =>
            new System.Drawing.Size(size.Width, size.Height);

        public static implicit operator System.Drawing.SizeF(SizeInt32 size) =>
            new System.Drawing.SizeF(size.width, size.height);

        /// <summary>
        /// Negative coordinates throw in the constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeInt32(Point2Int32 pt) =>
            new SizeInt32(pt.x, pt.y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeInt32(Vector2Int32 vec) =>
            new SizeInt32(vec.x, vec.y);

        /// <summary>
        /// Each side is rounded separately and then goes through the constructor's non-negative
        /// check. Ceiling of -0.5 is 0, so it is accepted.
        /// </summary>
        public static SizeInt32 Ceiling(SizeDouble size)
        {
            return new SizeInt32(
                (int)Math.Ceiling(size.width),
                (int)Math.Ceiling(size.height));
        }

        /// <summary>
        /// Floor of -0.5 is -1, which the constructor rejects.
        /// </summary>
        public static SizeInt32 Floor(SizeDouble size)
        {
            return new SizeInt32(
                (int)Math.Floor(size.width),
                (int)Math.Floor(size.height));
        }

        /// <summary>
        /// AwayFromZero is the default, so 2.5 becomes 3 rather than the 2 that Math.Round's own
        /// default would give.
        /// </summary>
        public static SizeInt32 Round(SizeDouble size, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return new SizeInt32(
                (int)Math.Round(size.width, mode),
                (int)Math.Round(size.height, mode));
        }

        /// <summary>
        /// Truncation moves toward zero, so -0.9 becomes 0 and is accepted where Floor would throw.
        /// </summary>
        public static SizeInt32 Truncate(SizeDouble size)
        {
            return new SizeInt32(
                (int)Math.Truncate(size.width),
                (int)Math.Truncate(size.height));
        }

        /// <summary>
        /// Same rules as the SizeDouble overloads, using single-precision rounding.
        /// </summary>
        public static SizeInt32 Ceiling(SizeFloat size)
        {
            return new SizeInt32(
                (int)MathF.Ceiling(size.width),
                (int)MathF.Ceiling(size.height));
        }

        public static SizeInt32 Floor(SizeFloat size)
        {
            return new SizeInt32(
                (int)MathF.Floor(size.width),
                (int)MathF.Floor(size.height));
        }

        public static SizeInt32 Round(SizeFloat size, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return new SizeInt32(
                (int)MathF.Round(size.width, mode),
                (int)MathF.Round(size.height, mode));
        }

        public static SizeInt32 Truncate(SizeFloat size)
        {
            return new SizeInt32(
                (int)MathF.Truncate(size.width),
                (int)MathF.Truncate(size.height));
        }

        internal int width;
        internal int height;

        /// <summary>
        /// Gets or sets the width component of the size.
        /// </summary>
        /// <remarks>
        /// The width must be non-negative.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when attempting to set the Width component to a negative value.
        /// </exception>
        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return width;
            }
            set
            {
                Validate.IsNotNegative(value, nameof(value));
                width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height component of the size.
        /// </summary>
        /// <remarks>
        /// The height must be non-negative.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when attempting to set the Height component to a negative value.
        /// </exception>
        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return height;
            }
            set
            {
                Validate.IsNotNegative(value, nameof(value));
                height = value;
            }
        }

        /// <summary>
        /// Gets the size of this <see cref="SizeInt32"/> as an Int64. This is the width multiplied by the height.
        /// </summary>
        public long Area
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Widened to long before multiplying, because 65536 by 65536 is 4,294,967,296,
                // which would overflow Int32.
                return (long)width * (long)height;
            }
        }

        /// <summary>
        /// Gets whether this instance has a positive area.
        /// </summary>
        public bool HasPositiveArea
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (width > 0) && (height > 0);
            }
        }

        /// <summary>
        /// Gets whether this instance has a zero area.
        /// </summary>
        public bool HasZeroArea
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (width == 0) || (height == 0);
            }
        }

        /// <summary>
        /// Gets whether this instance is the empty size.
        /// </summary>
        /// <remarks>
        /// This instance is the same as the one returned by <see cref="P:SizeInt32.Empty"/>.
        /// </remarks>
        public bool IsEmpty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // True only for the sentinel, not for sizes that merely have zero area.
                return this == SizeInt32.Empty;
            }
        }

        /// <summary>
        /// Gets whether this instance is the zero size.
        /// </summary>
        /// <remarks>
        /// This instance is the same as the one returned by <see cref="P:SizeInt32.Zero"/>.
        /// </remarks>
        public bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this == SizeInt32.Zero;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SizeInt32(int width, int height)
        {
            // Both sides are checked before any field is written.
            Validate.Begin()
                .IsNotNegative(width, nameof(width))
                .IsNotNegative(height, nameof(height))
                .Check();

            this.width = width;
            this.height = height;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(SizeInt32 other)
        {
            return
                width == other.width &&
                height == other.height;
        }

        /// <summary>
        /// Determines if this instance is equal to another object.
        /// </summary>
        /// <param name="obj">The object to compare this instance to.</param>
        /// <returns>True if the other structure is equal to this one, or false otherwise.</returns>
        public override bool Equals(object obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(SizeInt32 lhs, SizeInt32 rhs)
        {
            return lhs.Equals(rhs);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(SizeInt32 lhs, SizeInt32 rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Gets the hash code for this structure.
        /// </summary>
        /// <returns>This instance's hash code.</returns>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(width, height);
        }

        /// <summary>
        /// Uses the invariant en-US provider so stored strings read the same under any current
        /// culture. Format with the same provider to round-trip.
        /// </summary>
        public static SizeInt32 Parse(string source)
        {
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static SizeInt32 Parse(string source, IFormatProvider formatProvider)
        {
            SizeInt32 value;
            TokenizerHelper helper = new TokenizerHelper(source, formatProvider);

            string separator = helper.NextTokenRequired();
            // ToString writes the sentinel as its name, so the first token may be that name
            // instead of a number. The comparison is case-sensitive.
            if (separator == SizeInt32.Empty.ToString())
            {
                value = SizeInt32.Empty;
            }
            else
            {
                // Otherwise the first token is the width and a second token is required for the
                // height. Negative values throw in the constructor.
                string token = helper.NextTokenRequired();
                int width = Convert.ToInt32(separator, formatProvider);
                int height = Convert.ToInt32(token, formatProvider);

                value = new SizeInt32(width, height);
            }

            // Runs after both branches, so the input must end here whether it held the sentinel
            // name or two numbers.
            helper.LastTokenRequired();
            return value;
        }

        SizeInt32 IParseString<SizeInt32>.Parse(string source, IFormatProvider formatProvider)
        {
            return Parse(source, formatProvider);
        }

        /// <summary>
        /// Converts <see cref="SizeInt32"/> to <see cref="string"/> using <see cref="CultureInfo.CurrentCulture"/>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToString(null, null);
        }

        /// <summary>
        /// Converts <see cref="SizeInt32"/> to <see cref="string"/> used passed <paramref name="formatProvider"/>.
        /// </summary>
        /// <param name="formatProvider">A culture-specific formatting provider.</param>
        /// <returns></returns>
        public string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        /// <summary>
        /// Converts <see cref="SizeInt32"/> to <see cref="string"/> using <paramref name="formatProvider"/>.
        /// It also takes <paramref name="format"/> to specify additional options such as number base.
        /// </summary>
        /// <param name="format">A format specification, such as for <see cref="Int32"/>.</param>
        /// <param name="formatProvider">A culture-specific formatting provider.</param>
        /// <returns></returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The sentinel is written as its name, which Parse recognizes. Writing its raw fields
            // would give a negative width that Parse rejects.
            if (this.IsEmpty)
            {
                return nameof(SizeInt32.Empty);
            }

            return TokenizerHelper.ConvertToString(format, formatProvider, new object[] { width, height });
        }
    }
}
