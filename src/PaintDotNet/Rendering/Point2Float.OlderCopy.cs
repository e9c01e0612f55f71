using PaintDotNet.Collections;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Markup;
using ConvertibleType = PaintDotNet.Collections.IConvertibleTo<PaintDotNet.Rendering.Point2Double>;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents a 2D point, using 32-bit precision floating-point for the X and Y coordinates.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Point2Float>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Point2Float>))]
    [DebuggerDisplay("{X},{Y}")]
    public struct Point2Float
        : IEquatable<Point2Float>,
          IFormattable,
          IParseString<Point2Float>,
          ConvertibleType,
          IConvertibleFrom<Point2Double>,
          IConvertibleFrom<Point2Int32>
    {
        /// <summary>
        /// The fields are internal so the sibling point, size and vector types can read them
        /// directly. X, Y and the ConvertFrom methods write them, so the struct is mutable, and
        /// changing a copy never changes the value it was copied from.
        /// </summary>
        internal float x;
        internal float y;

        /// <summary>
        /// Boxed once during type initialization so BoxedZero can return the same object on each
        /// call instead of allocating a new box.
        /// </summary>
        private static readonly object boxedZero = default(Point2Float);

        /// <summary>
        /// Returns a boxed <see cref="Point2Float"/> with X and Y set to 0.
        /// </summary>
        /// <remarks>
        /// Primarily for micro-optimizations when working with non-generic code that
        /// requires a boxed default object.
        /// </remarks>
        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                var result = boxedZero;
                // The field can be null only while the type initializer has not yet assigned it.
                // The fallback then allocates a new box, so callers must not rely on reference
                // identity between BoxedZero results.
                if (result is null)
                {
                    result = default(Point2Float);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a <see cref="Point2Float"/> that has X and Y set to <see cref="float.PositiveInfinity"/>.
        /// </summary>
        public static Point2Float PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get =>
                new Point2Float(float.PositiveInfinity, float.PositiveInfinity);
        }

        /// <summary>
        /// Gets a <see cref="Point2Float"/> that has X and Y set to <see cref="float.NaN"/>.
        /// </summary>
        public static Point2Float NaN
        {
            // Equals compares with float.Equals, which treats NaN as equal to NaN. As a result NaN
            // == NaN is true for this type even though float's own == is false. IsFinite is false
            // for this value.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get =>
                new Point2Float(float.NaN, float.NaN);
        }

        /// <summary>
        /// Gets a <see cref="Point2Float"/> that has X and Y set to 0.
        /// </summary>
        /// <remarks>
        /// Same as <see cref="System.Drawing.PointF.Empty"/>.
        /// </remarks>
        public static Point2Float Zero
        {
            // default gives +0 in both coordinates.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get =>
                default(Point2Float);
        }

        /// <summary>
        /// Implicitly converts a <see cref="System.Drawing.Point"/> to a <see cref="Point2Float"/>.
        /// </summary>
        public static implicit operator Point2Float(System.Drawing.Point point)
        {
            // int to float rounds once the magnitude exceeds 2^24, even though this conversion is
            // implicit. For example, 16777217 becomes 16777216.
            return new Point2Float(point.X, point.Y);
        }

        /// <summary>
        /// Implicitly converts a <see cref="System.Drawing.PointF"/> to a <see cref="Point2Float"/>.
        /// </summary>
        public static implicit operator Point2Float(System.Drawing.PointF point)
        {
            // Both sides store floats, so the values are copied exactly.
            return new Point2Float(point.X, point.Y);
        }

        /// <summary>
        /// Implicitly converts a <see cref="Point2Float"/> to a <see cref="System.Drawing.PointF"/>.
        /// </summary>
        public static implicit operator System.Drawing.PointF(Point2Float point)
        {
            // Implicit because PointF also stores floats, so nothing is lost.
            return new System.Drawing.PointF(point.x, point.y);
        }

        /// <summary>
        /// Performs an unchecked cast from a <see cref="Point2Double" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Point2Double pt) =>
            new Point2Float((float)pt.x, (float)pt.y);

        /// <summary>
        /// Performs an unchecked cast from a <see cref="Point2Int32" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Float(Point2Int32 pt) =>
            new Point2Float(pt.x, pt.y);

        /// <summary>
        /// Performs an unchecked cast from a <see cref="SizeDouble" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(SizeDouble size) =>
            new Point2Float((float)size.width, (float)size.height);

        /// <summary>
        /// Performs an unchecked cast from a <see cref="SizeFloat" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(SizeFloat size) =>
            new Point2Float(size.width, size.height);

        /// <summary>
        /// Performs an unchecked cast from a <see cref="SizeInt32" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(SizeInt32 size) =>
            new Point2Float(size.width, size.height);

        /// <summary>
        /// Performs an unchecked cast from a <see cref="Vector2Double" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Vector2Double vec) =>
            new Point2Float((float)vec.x, (float)vec.y);

        /// <summary>
        /// Performs an unchecked cast from a <see cref="Vector2Float" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Vector2Float vec) =>
            new Point2Float(vec.x, vec.y);

        /// <summary>
        /// Performs an unchecked cast from a <see cref="Vector2Int32" /> to a <see cref="Point2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Vector2Int32 vec) =>
            new Point2Float(vec.x, vec.y);

        /// <summary>
        /// Only point + vector is defined, and it yields a point. Adding two points needs one of
        /// them cast to a vector first. Example: (1.5, 2) + (0.5, -1) = (2, 1).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator +(Point2Float lhs, Vector2Float rhs) =>
            new Point2Float(lhs.x + rhs.x, lhs.y + rhs.y);

        /// <summary>
        /// Multiplies a <see cref="Point2Float" /> by a <see cref="Matrix3x2Float" />.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator *(
            Point2Float point,
            Matrix3x2Float matrix)
        {
            // Only the point-on-the-left form is defined here. The result is whatever
            // Matrix3x2Float.Transform returns.
            return matrix.Transform(point);
        }

        /// <summary>
        /// The difference of two points is a displacement vector from rhs to lhs, not a point. For
        /// example, (5, 7) - (2, 3) = (3, 4).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2Float operator -(Point2Float lhs, Point2Float rhs) =>
            new Vector2Float(lhs.x - rhs.x, lhs.y - rhs.y);

        /// <summary>
        /// Subtracts a <see cref="Vector2Float"/> from a <see cref="Point2Float"/> and returns the results.
        /// </summary>
        /// <returns>
        /// The result of this operation.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator -(Point2Float point, Vector2Float vector) =>
            new Point2Float(point.x - vector.x, point.y - vector.y);

        /// <summary>
        /// Negates the value of the point.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator -(Point2Float pt) =>
            new Point2Float(-pt.x, -pt.y);

        /// <summary>
        /// Offsets a point by a given vector.
        /// </summary>
        /// <param name="pt">The original point.</param>
        /// <param name="offset">The amount by which to offset the point.</param>
        /// <returns>A new point that is displaced from the original point by the given amount.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float Offset(Point2Float pt, Vector2Float offset) =>
            new Point2Float(pt.x + offset.x, pt.y + offset.y);

        /// <summary>
        /// Displaces a point by a specified amount.
        /// </summary>
        /// <param name="pt">The original point.</param>
        /// <param name="dx">The horizontal displacement.</param>
        /// <param name="dy">The vertical displacement.</param>
        /// <returns>A new point that is displaced from the original point by the specified amount.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float Offset(Point2Float pt, float dx, float dy) =>
            new Point2Float(pt.x + dx, pt.y + dy);

        /// <summary>
        /// Gets or sets the X-coordinate of the point.
        /// </summary>
        public float X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        /// <summary>
        /// Gets or sets the Y-coordinate of the point.
        /// </summary>
        public float Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        /// <summary>
        /// Gets a value that indicates if both <see cref="X"/> and <see cref="Y"/> are finite.
        /// </summary>
        public bool IsFinite
        {
            // False when either coordinate is NaN or an infinity, so both PositiveInfinity and NaN
            // report false.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => float.IsFinite(x) && float.IsFinite(y);
        }

        /// <summary>
        /// Gets a value that indicates if both <see cref="X"/> and <see cref="Y"/> are 0.
        /// </summary>
        public bool IsZero
        {
            // Uses ==, so -0.0f counts as zero, while NaN never does.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x == 0 && y == 0;
        }

        /// <summary>
        /// Creates a new instance of <see cref="Point2Float"/> with the specified X and Y coordinates.
        /// </summary>
        /// <param name="x">The initial value for the X coordinate.</param>
        /// <param name="y">The initial value for the Y coordinate.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Float(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Determines whether the specified point is equal to the current structure.
        /// </summary>
        /// <param name="other">The specified point.</param>
        /// <returns>True if the other parameter equals the value of the current structure; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Point2Float other) =>
            this.x.Equals(other.x) && this.y.Equals(other.y);

        /// <summary>
        /// Determines whether the specified object is a <see cref="Point2Float"/> and whether it is equal to the current structure.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>True if the other parameter is a <see cref="Point2Float"/> structure and has the same values as the current structure; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Determines if two points are equal.
        /// </summary>
        /// <param name="lhs">The point on the left-hand side of the operator.</param>
        /// <param name="rhs">The point on the right-hand side of the operator.</param>
        /// <returns>True if both points are equal.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point2Float lhs, Point2Float rhs) =>
            lhs.Equals(rhs);

        /// <summary>
        /// Determines if two points are not equal.
        /// </summary>
        /// <param name="lhs">The point on the left-hand side of the operator.</param>
        /// <param name="rhs">The point on the right-hand side of the operator.</param>
        /// <returns>True if both points are not equal.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point2Float lhs, Point2Float rhs) =>
            !(lhs == rhs);

        /// <summary>
        /// Gets a hash code for this <see cref="Point2Float"/> structure.
        /// </summary>
        /// <returns>A hash code for the current structure.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode() =>
            HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode());

        /// <summary>Parses a string into a new <see cref="Point2Float"/> instance.</summary>
        /// <returns>A <see cref="Point2Float"/> with the specified string representation.</returns>
        public static Point2Float Parse(string source)
        {
            // Uses the fixed provider TypeConverterHelper.InvariantEnglishUS rather than the
            // current culture, so the same text parses the same way regardless of the thread's
            // culture.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        /// <summary>Parses a string into a new <see cref="Point2Float"/> instance.</summary>
        /// <returns>A <see cref="Point2Float"/> with the specified string representation.</returns>
        public static Point2Float Parse(string source, IFormatProvider formatProvider)
        {
            var ts = new TokenizerHelper(source, formatProvider);

            // The tokenizer must yield exactly two tokens. The trailing-token check runs before
            // any number is converted, so a wrong token count is reported ahead of any number
            // format error.
            string t0 = ts.NextTokenRequired();
            string t1 = ts.NextTokenRequired();

            ts.LastTokenRequired();

            // Convert.ToSingle rounds to the nearest float, so "0.1" is stored as about
            // 0.100000001. On .NET 6 an out-of-range value such as 1e39 becomes infinity, and
            // non-numeric text throws FormatException.
            float x = Convert.ToSingle(t0, formatProvider);
            float y = Convert.ToSingle(t1, formatProvider);

            return new Point2Float(x, y);
        }

        /// <inheritdoc cref="Parse(string, IFormatProvider)" />
        Point2Float IParseString<Point2Float>.Parse(string source, IFormatProvider formatProvider) => Parse(source, formatProvider);

        /// <summary>
        /// Converts this <see cref="Point2Float"/> instance to a <see cref="String"/>.
        /// </summary>
        public override string ToString()
        {
            return ToString(null, null);
        }

        /// <summary>
        /// Converts this <see cref="Point2Float"/> instance to a <see cref="String"/> using the specified formatting convention.
        /// </summary>
        public string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        /// <summary>
        /// Converts this <see cref="Point2Float"/> instance to a <see cref="String"/> using the specified format string
        /// and formatting convention.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Both coordinates are boxed into a new array on every call. The format string and
            // provider are passed through as given, including null.
            return TokenizerHelper.ConvertToString(format, formatProvider, new object[]
            {
                x,
                y
            });
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Point2Double ConvertibleType.Convert()
        {
            // float widens to double exactly, so this gives the same result as the implicit
            // Point2Double conversion.
            return new Point2Double(this.x, this.y);
        }

        /// <summary>
        /// Writes into this instance. When called through the interface on a boxed value, it
        /// changes the box, not the variable the box was copied from.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IConvertibleFrom<Point2Double>.ConvertFrom(Point2Double value)
        {
            // Narrowing rounds to the nearest float, and values beyond float's range become
            // infinity.
            this.x = (float)value.x;
            this.y = (float)value.y;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IConvertibleFrom<Point2Int32>.ConvertFrom(Point2Int32 value)
        {
            // int to float rounds once the magnitude exceeds 2^24, the same as the implicit
            // Point2Int32 conversion.
            this.x = value.x;
            this.y = value.y;
        }
    }
}
