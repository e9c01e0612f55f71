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
    /// Represents a left, top, right, and bottom margin for Double operations.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<ThicknessDouble>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<ThicknessDouble>))]
    [DebuggerDisplay("{left},{right},{top},{bottom}")]
    public struct ThicknessDouble
        : IEquatable<ThicknessDouble>
        , IFormattable
        , IParseString<ThicknessDouble>
    {
        /// <summary>
        /// One shared boxed default, equal to Zero, so each use avoids a new box.
        /// </summary>
        private static readonly object boxedZero = default(ThicknessDouble);

        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return boxedZero ?? default(ThicknessDouble);
            }
        }

        /// <summary>
        /// Returns a <see cref="ThicknessDouble"/> with components (0, 0, 0, 0).
        /// </summary>
        public static ThicknessDouble Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return default(ThicknessDouble);
            }
        }

        /// <summary>
        /// Unlike SizeInt32, sides may be negative or fractional, and no range is checked anywhere
        /// in this type.
        /// </summary>
        internal double left;
        internal double top;
        internal double right;
        internal double bottom;

        /// <summary>
        /// Gets or sets the left member of this <see cref="ThicknessDouble"/>.
        /// </summary>
        /// <remarks>
        /// A negative value contracts, while a positive value expands.
        /// </remarks>
        public double Left
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return left;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                left = value;
            }
        }

        /// <summary>
        /// Gets or sets the top member of this <see cref="ThicknessDouble"/>.
        /// </summary>
        /// <remarks>
        /// A negative value contracts, while a positive value expands.
        /// </remarks>
        public double Top
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return top;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                top = value;
            }
        }

        /// <summary>
        /// Gets or sets the right member of this <see cref="ThicknessDouble"/>.
        /// </summary>
        /// <remarks>
        /// A negative value contracts, while a positive value expands.
        /// </remarks>
        public double Right
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return right;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                right = value;
            }
        }

        /// <summary>
        /// Gets or sets the bottom member of this <see cref="ThicknessDouble"/>.
        /// </summary>
        /// <remarks>
        /// A negative value contracts, while a positive value expands.
        /// </remarks>
        public double Bottom
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return bottom;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                bottom = value;
            }
        }

        /// <summary>
        /// Gets whether all sides have equal lengths.
        /// </summary>
        public bool IsUniform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Uses double ==, so a NaN side makes this false and -0.0 matches 0.0.
                return (left == top) && (top == right) && (right == bottom);
            }
        }

        /// <summary>
        /// Gets whether this instance is the zero thickness.
        /// </summary>
        /// <remarks>
        /// This instance is the same as the one returned by <see cref="P:ThicknessDouble.Zero"/>.
        /// </remarks>
        public bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Follows Equals, so a side of -0.0 still counts as zero.
                return this == ThicknessDouble.Zero;
            }
        }

        public ThicknessDouble(double left, double top, double right, double bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        /// <summary>
        /// All four sides get the same value, so new ThicknessDouble(2) equals new
        /// ThicknessDouble(2, 2, 2, 2) and IsUniform is true unless the value is NaN.
        /// </summary>
        public ThicknessDouble(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(ThicknessDouble other)
        {
            // double.Equals treats NaN as equal to NaN, so a thickness holding NaN still equals
            // itself, as dictionary keys need.
            return
                this.left.Equals(other.left) &&
                this.top.Equals(other.top) &&
                this.right.Equals(other.right) &&
                this.bottom.Equals(other.bottom);
        }

        /// <summary>
        /// Determines if this instance is equal to another object.
        /// </summary>
        /// <param name="obj">The object to compare this instance to.</param>
        /// <returns>True if the other structure is equal to this one, or false otherwise.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ThicknessDouble lhs, ThicknessDouble rhs)
        {
            return lhs.Equals(rhs);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ThicknessDouble lhs, ThicknessDouble rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Gets the hash code for this structure.
        /// </summary>
        /// <returns>This instance's hash code.</returns>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(left.GetHashCode(), top.GetHashCode(), right.GetHashCode(), bottom.GetHashCode());
        }

        /// <summary>
        /// Uses the invariant en-US provider so stored strings read the same under any current
        /// culture. Format with the same provider to round-trip.
        /// </summary>
        public static ThicknessDouble Parse(string source)
        {
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static ThicknessDouble Parse(string source, IFormatProvider formatProvider)
        {
            TokenizerHelper helper = new TokenizerHelper(source, formatProvider);

            // Exactly four tokens are required, in left, top, right, bottom order. A single
            // uniform value is not accepted here.
            string leftToken = helper.NextTokenRequired();
            string topToken = helper.NextTokenRequired();
            string rightToken = helper.NextTokenRequired();
            string bottomToken = helper.NextTokenRequired();
            // The token count is checked before any conversion, so a wrong count fails before any
            // number is parsed.
            helper.LastTokenRequired();

            // Numbers are read with the same provider the tokens were split with, so both steps
            // follow one culture.
            double left = Convert.ToDouble(leftToken, formatProvider);
            double top = Convert.ToDouble(topToken, formatProvider);
            double right = Convert.ToDouble(rightToken, formatProvider);
            double bottom = Convert.ToDouble(bottomToken, formatProvider);

            return new ThicknessDouble(left, top, right, bottom);
        }

        ThicknessDouble IParseString<ThicknessDouble>.Parse(string source, IFormatProvider formatProvider)
        {
            return Parse(source, formatProvider);
        }

        /// <summary>
        /// Converts <see cref="ThicknessDouble"/> to <see cref="string"/> using <see cref="CultureInfo.CurrentCulture"/>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToString(null, null);
        }

        /// <summary>
        /// Converts <see cref="ThicknessDouble"/> to <see cref="string"/> using passed <paramref name="provider"/>.
        /// </summary>
        /// <param name="provider">A culture-specific formatting provider.</param>
        /// <returns></returns>
        public string ToString(IFormatProvider provider)
        {
            return ToString(null, provider);
        }

        /// <summary>
        /// Converts this instance to a <see cref="string"/>. It takes an  <paramref name="formatProvider"/>,
        /// that allows for culture specific delimiters that are used when
        /// decoupling the individual values to create the output string.
        /// It also takes <paramref name="format"/> to specify additional
        /// options such as number base.
        /// </summary>
        /// <param name="format">A format specification, such as for <see cref="Double"/>.</param>
        /// <param name="formatProvider">A culture-specific formatting provider.</param>
        /// <returns></returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Writes left, top, right, bottom, the order Parse reads them back.
            return TokenizerHelper.ConvertToString(format, formatProvider, new object[] { left, top, right, bottom });
        }
    }
}
