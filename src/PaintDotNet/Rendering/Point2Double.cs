using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

#pragma warning disable IDE1006 // Naming Styles

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents an x- and y- coordinate pair using <see langword="double"/> (64-bit floating point) values.
    /// </summary>
    /// <seealso cref="Point2Float" />
    [Serializable]
    [TypeConverter(typeof(ParsableTypeConverter<Point2Double>))]
    [ValueSerializer(typeof(ParsableValueSerializer<Point2Double>))]
    [DebuggerDisplay("{X},{Y}")]
    public struct Point2Double : IEquatable<Point2Double>, IFormattable, IParsable<Point2Double>,
        IPoint2<Point2Double, double>
    {
        /// <summary>
        /// The indexer reinterprets this struct as a span of two doubles, so x must stay the first
        /// field and y the second, and no other field may be added.
        /// </summary>
        internal double x;
        internal double y;

        /// <summary>
        /// Gets a boxed <see cref="Point2Double"/> with its default value, (0, 0).
        /// </summary>
        /// <remarks>
        /// The boxed value is allocated only once, so it can be used wherever an <see cref="object"/>
        /// holding the zero point is needed without a new allocation.
        /// </remarks>
        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Returns the cached box instead of boxing default each call, so callers get no
                // allocation.
                return boxedZero;
            }
        }

        /// <summary>
        /// One shared box, so code that compares boxes by reference or reuses the object sees the
        /// same instance each time.
        /// </summary>
        private static readonly object boxedZero = default(Point2Double);

        /// <summary>
        /// Creates a new <see cref="Point2Double"/> with an (x, y) value equal to
        /// (<see cref="double.PositiveInfinity" />, <see cref="double.PositiveInfinity" />).
        /// </summary>
        public static Point2Double PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(double.PositiveInfinity, double.PositiveInfinity);
        }

        /// <summary>
        /// Creates a new <see cref="Point2Double"/> with an (x, y) value equal to
        /// (<see cref="double.NaN" />, <see cref="double.NaN" />).
        /// </summary>
        public static Point2Double NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(double.NaN, double.NaN);
        }

        /// <summary>
        /// Gets an (x, y) value equal to (0, 0).
        /// </summary>
        /// <remarks>
        /// This value can  substitute for the general purpose <see cref="Vector2Double"/> identity value.
        /// </remarks>
        public static Point2Double Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        #region Operators

        /// <summary>
        /// Converts a <see cref="System.Drawing.Point"/> into a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="point"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Double(System.Drawing.Point point)
        {
            return new Point2Double(point.X, point.Y);
        }

        /// <summary>
        /// Converts a <see cref="System.Drawing.PointF"/> into a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="point"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Double(System.Drawing.PointF point)
        {
            return new Point2Double(point.X, point.Y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Double"/> to a <see cref="System.Drawing.PointF"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as the <see cref="Point2Double"/> has greater precision
        /// than a <see cref="System.Drawing.PointF "/>.
        /// As such, some precision may be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator System.Drawing.PointF(Point2Double point)
        {
            // Each component is rounded to the nearest float; values beyond float range become
            // infinity, for example 1e39 gives float.PositiveInfinity.
            return new System.Drawing.PointF((float)point.x, (float)point.y);
        }

        /// <summary>
        /// Converts a <see cref="System.Windows.Point"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="point"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Double(System.Windows.Point point)
        {
            return new Point2Double(point.X, point.Y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Double"/> into a <see cref="System.Windows.Point"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="point"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator System.Windows.Point(Point2Double point)
        {
            return new System.Windows.Point(point.X, point.Y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Float"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="pt"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Double(Point2Float pt)
        {
            return new Point2Double(pt.x, pt.y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Int32"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="pt"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Double(Point2Int32 pt)
        {
            return new Point2Double(pt.x, pt.y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Int64"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Double(Point2Int64 pt)
        {
            // long to double keeps at most 53 significant bits, so large values round; for example
            // 2^53 + 1 becomes 2^53.
            return new Point2Double(pt.x, pt.y);
        }

        /// <summary>
        /// Converts a <see cref="SizeDouble"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Size.
        /// As such all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(SizeDouble size)
        {
            return new Point2Double(size.width, size.height);
        }

        /// <summary>
        /// Converts a <see cref="SizeFloat"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Size.
        /// As such all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(SizeFloat size)
        {
            return new Point2Double(size.width, size.height);
        }

        /// <summary>
        /// Converts a <see cref="SizeInt32"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Size.
        /// As such all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(SizeInt32 size)
        {
            return new Point2Double(size.width, size.height);
        }

        /// <summary>
        /// Converts a <see cref="SizeInt64"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Size.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(SizeInt64 size)
        {
            // long components above 2^53 in magnitude are rounded by this conversion.
            return new Point2Double(size.width, size.height);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Double"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Vector.
        /// As such all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(Vector2Double vec)
        {
            return new Point2Double(vec.x, vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Float"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Vector.
        /// As such all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(Vector2Float vec)
        {
            return new Point2Double(vec.x, vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Int32"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Vector.
        /// As such all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(Vector2Int32 vec)
        {
            return new Point2Double(vec.x, vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Int64"/> to a <see cref="Point2Double"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Double"/> denotes a Point
        /// as opposed to a Vector.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Double(Vector2Int64 vec)
        {
            // long components above 2^53 in magnitude are rounded by this conversion.
            return new Point2Double(vec.x, vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Double"/> to a <see cref="System.Numerics.Vector2"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="System.Numerics.Vector2"/> uses
        /// <see langword="float"/> components.
        /// As such, some precision may be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator System.Numerics.Vector2(Point2Double pt)
        {
            // Same narrowing as the PointF cast: components round to float and large magnitudes
            // overflow to infinity.
            return new System.Numerics.Vector2((float)pt.x, (float)pt.y);
        }

        /// <summary>
        /// Returns a new <see cref="Point2Double"/> equal to the input point displaced by the vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Double operator +(Point2Double lhs, Vector2Double rhs)
        {
            return new Point2Double(lhs.x + rhs.x, lhs.y + rhs.y);
        }

        /// <summary>
        /// Transforms the point by the specified matrix.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Double operator *(Point2Double point, in Matrix3x2Double matrix)
        {
            return matrix.Transform(point);
        }

        /// <summary>
        /// Negates a <see cref="Point2Double"/> value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Double operator -(Point2Double pt)
        {
            return new Point2Double(-pt.x, -pt.y);
        }

        /// <summary>
        /// Subtracts one <see cref="Point2Double"/> from another to return a
        /// <see cref="Vector2Double" /> (representing the distance between them).
        /// </summary>
        /// <remarks>
        /// The returned vector represents the shortest distance from
        /// the tail and head.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2Double operator -(Point2Double lhs, Point2Double rhs)
        {
            // Point minus point yields a vector, not a point; for example (5, 7) - (2, 3) gives
            // the vector (3, 4).
            return new Vector2Double(lhs.x - rhs.x, lhs.y - rhs.y);
        }

        /// <summary>
        /// Returns a new <see cref="Point2Double"/> equal to the vector subtracted
        /// from the input point.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Double operator -(Point2Double point, Vector2Double vector)
        {
            return new Point2Double(point.x - vector.x, point.y - vector.y);
        }

        /// <summary>
        /// Tests if two <see cref="Point2Double"/> values are exactly the same (equality operator).
        /// </summary>
        /// <remarks>
        /// If any x or y is <see cref="double.NaN"/>, the points will not be equal.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point2Double lhs, Point2Double rhs)
        {
            // IEEE comparison: any NaN component makes this false, and 0.0 equals -0.0, so (0, -0)
            // == (0, 0) is true.
            return lhs.x == rhs.x &&
                   lhs.y == rhs.y;
        }

        /// <summary>
        /// Tests if two <see cref="Point2Double"/> values are different (inequality operator).
        /// </summary>
        /// <remarks>
        /// If any x or y is <see cref="double.NaN"/>, the points will not be equal.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point2Double lhs, Point2Double rhs)
        {
            // Defined as the negation of ==, so a NaN component makes this true even when both
            // points hold NaN.
            return !(lhs == rhs);
        }

        #endregion

        /// <summary>
        /// Returns a new point, displaced by the given <see cref="Vector2Double"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Double Offset(Point2Double pt, Vector2Double offset)
        {
            return new Point2Double(pt.x + offset.x, pt.y + offset.y);
        }

        /// <summary>
        /// Returns a new point, displaced by the given (dx, dy).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Double Offset(Point2Double pt, double dx, double dy)
        {
            return new Point2Double(pt.x + dx, pt.y + dy);
        }

        /// <summary>
        /// Returns a new point, displaced by the given <see cref="Point2Double"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Double Offset(Point2Double pt, Point2Double offset)
        {
            // Adds a point's coordinates as if they were an offset; for example (1, 2) offset by
            // (10, 20) gives (11, 22).
            return new Point2Double(pt.x + offset.x, pt.y + offset.y);
        }

        /// <summary>
        /// Gets or sets the X-coordinate value for this <see cref="Point2Double"/>.
        /// </summary>
        public double X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => x;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        /// <summary>
        /// Gets or sets the Y-coordinate value for this <see cref="Point2Double"/>.
        /// </summary>
        public double Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => y;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is equal to the zero <see cref="Point2Double"/>.
        /// </summary>
        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x == 0.0 && y == 0.0;
        }

        /// <summary>
        /// Returns whether or not the X and Y values of
        /// this <see cref="Point2Double"/> are finite values.
        /// </summary>
        /// <remarks>
        /// X and Y are finite when they are not NaN, positive infinity or negative infinity value.
        /// </remarks>
        public readonly bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => double.IsFinite(x) && double.IsFinite(y);
        }

        /// <summary>
        /// Gets a value indicating whether the X and Y values of
        /// this <see cref="Point2Double"/> are integers.
        /// </summary>
        /// <remarks>
        /// X and Y are integers when they are finite and the integer part is the same as the entire value.
        /// </remarks>
        public readonly bool IsInteger
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => double.IsInteger(x) && double.IsInteger(y);
        }

        /// <summary>
        /// Gets the underlying x- or y-component value of this <see cref="Point2Double" /> instance using zero-based indexing.
        /// </summary>
        /// <param name="index">The index of the component to retrieve.</param>
        /// <value>The value of the component at the specified <paramref name="index"/>.</value>
        /// <remarks>
        /// Only indices 0 and 1 are valid and those return the x and y components respectively.
        /// </remarks>
        /// <exception cref="IndexOutOfRangeException">
        /// The specified <paramref name="index"/> did not have a value of 0 or 1.
        /// </exception>
        public double this[int index]
        {
            readonly get
            {
                // Reinterprets the struct in place as two doubles; index 0 reads x and 1 reads y,
                // and any other index throws IndexOutOfRangeException from the span bounds check.
                return MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Point2Double, double>()[index];
            }
            set
            {
                // Writes through a span over this instance, so the setter changes the stored
                // value, which is why this accessor cannot be readonly.
                MemoryMarshal.CreateSpan(ref this, 1).Cast<Point2Double, double>()[index] = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Double(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Explicit interface implementation that lets generic code such as Point2Impl build this
        /// type from two components without knowing it is a struct.
        /// </summary>
        static Point2Double IPoint2<Point2Double, double>.Create(double x, double y)
        {
            return new(x, y);
        }

        /// <summary>
        /// Tests if the given <see cref="Point2Double"/> has the same value as this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Point2Double other)
        {
            // Unlike ==, double.Equals treats NaN as equal to NaN, so NaN points are Equals to
            // themselves and can be found as dictionary keys even though == returns false for
            // them.
            return x.Equals(other.x) && y.Equals(other.y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            // Compares only against a boxed Point2Double; objects of any other type, and null, are
            // not equal.
            return EquatableUtil.Equals(this, obj);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Hashes must agree with Equals rather than ==; double.GetHashCode keeps NaN
            // consistent with double.Equals.
            return HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode());
        }

        /// <summary>
        /// Parses the input provided as a string and returns a <see cref="Point2Double" />.
        /// </summary>
        /// <param name="source">The input string to parse the vector a's XY coordinates from.</param>
        /// <returns>An instance of <see cref="Point2Double" /> that is the result of parsing the input <paramref name="source" />.</returns>
        /// <remarks>
        /// <para>
        /// This method is operationally equivalent to the <c>Parse(string, IFormatProvider)</c> overload
        /// where <see cref="PaintDotNet.Markup.TypeConverterHelper.InvariantEnglishUS"/> is given as the
        /// format provider.
        /// </para>
        /// </remarks>
        /// <seealso cref="Parse(string, IFormatProvider?)"/>
        /// <seealso cref="PaintDotNet.Markup.TypeConverterHelper.InvariantEnglishUS"/>
        public static Point2Double Parse(string source)
        {
            // Parse without a provider uses InvariantEnglishUS through Point2Impl, while TryParse
            // without a provider passes null, so the two overloads can read the same text
            // differently.
            return Point2Impl<Point2Double, double>.Parse(source);
        }

        /// <summary>
        /// Parses the input provided as a string and returns a <see cref="Point2Double" />.
        /// </summary>
        /// <param name="source">The input string to parse the vector a's XY coordinates from.</param>
        /// <param name="provider">The format provider to use when parsing the input <paramref name="source" />.</param>
        /// <returns>An instance of <see cref="Point2Double" /> that is the result of parsing the input <paramref name="source" />.</returns>
        public static Point2Double Parse(string source, IFormatProvider? provider)
        {
            return Point2Impl<Point2Double, double>.Parse(source, provider);
        }

        /// <summary>
        /// Attempts to parse the input provided as a string and then returns a value that indicates whether the parsing
        /// was successful.
        /// </summary>
        /// <param name="s">The input string to parse the vector a's XY coordinates from.</param>
        /// <param name="result">The instance of <see cref="Point2Double" /> that is the result of parsing the input <paramref name="s" />.</param>
        /// <returns><c>true</c> if the parsing was successful; otherwise, <c>false</c>.</returns>
        /// <remarks>
        /// <para>
        /// This method is operationally equivalent to the <c>TryParse(string, IFormatProvider?, out Point2Double)</c>
        /// overload where <c>null</c> is given as the format provider.
        /// </para>
        /// </remarks>
        /// <seealso cref="TryParse(string?, IFormatProvider?, out Point2Double)"/>
        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point2Double result)
        {
            // Passes a null provider through Point2Impl, unlike Parse(string) which uses
            // InvariantEnglishUS.
            return Point2Impl<Point2Double, double>.TryParse(s, out result);
        }

        /// <summary>
        /// Attempts to parse the input provided as a string and then returns a value that indicates whether the parsing
        /// was successful.
        /// </summary>
        /// <param name="s">The input string to parse the vector a's XY coordinates from.</param>
        /// <param name="provider">The format provider to use when parsing the input <paramref name="s" />.</param>
        /// <param name="result">The instance of <see cref="Point2Double" /> that is the result of parsing the input <paramref name="s" />.</param>
        /// <returns><c>true</c> if the parsing was successful; otherwise, <c>false</c>.</returns>
        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Point2Double result)
        {
            return Point2Impl<Point2Double, double>.TryParse(s, provider, out result);
        }

        /// <summary>
        /// Converts to the string representation of this instance.
        /// </summary>
        /// <returns>The string representation of this instance.</returns>
        public override readonly string ToString()
        {
            // Formats with a null format and null provider, so output follows the current culture.
            return Point2Impl<Point2Double, double>.ToString(in this);
        }

        /// <summary>
        /// Converts to the string representation of this instance.
        /// </summary>
        /// <param name="provider">The format provider to use when converting this value.</param>
        /// <returns>The string representation of this instance.</returns>
        public readonly string ToString(IFormatProvider? provider)
        {
            return Point2Impl<Point2Double, double>.ToString(in this, provider);
        }

        /// <summary>
        /// Converts to the string representation of this instance.
        /// </summary>
        /// <param name="format">The anticipated format.</param>
        /// <param name="provider">The format provider to use when converting this value.</param>
        /// <returns>The string representation of this instance.</returns>
        public readonly string ToString(string? format, IFormatProvider? provider)
        {
            return Point2Impl<Point2Double, double>.ToString(in this, format, provider);
        }
    }
}
