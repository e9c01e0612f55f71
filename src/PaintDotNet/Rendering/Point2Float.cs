using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents an x- and y- coordinate pair using <see langword="float"/> (32-bit floating point) values.
    /// </summary>
    /// <seealso cref="Point2Double" />
    [Serializable]
    [TypeConverter(typeof(ParsableTypeConverter<Point2Float>))]
    [ValueSerializer(typeof(ParsableValueSerializer<Point2Float>))]
    [DebuggerDisplay("{X},{Y}")]
    public struct Point2Float : IEquatable<Point2Float>, IFormattable, IParsable<Point2Float>, IPoint2<Point2Float, float>
    {
        /// <summary>
        /// The indexer and the BitCast conversions to and from Vector2 depend on this exact layout:
        /// two floats, x then y, with no other fields.
        /// </summary>
        internal float x;
        internal float y;

        /// <summary>
        /// Gets a boxed <see cref="Point2Float"/> with its default value, (0, 0).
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
                // Returns the cached box rather than boxing a new default value each time.
                return boxedZero;
            }
        }

        /// <summary>
        /// A single shared box created once, so BoxedZero never allocates per call.
        /// </summary>
        private static readonly object boxedZero = new Point2Float();

        /// <summary>
        /// Creates a new <see cref="Point2Float"/> with an (x, y) value equal to
        /// (<see cref="float.PositiveInfinity" />, <see cref="float.PositiveInfinity" />).
        /// </summary>
        public static Point2Float PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(float.PositiveInfinity, float.PositiveInfinity);
        }

        /// <summary>
        /// Creates a new <see cref="Point2Float"/> with an (x, y) value equal to
        /// (<see cref="float.NaN" />, <see cref="float.NaN" />).
        /// </summary>
        public static Point2Float NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(float.NaN, float.NaN);
        }

        /// <summary>
        /// Gets an (x, y) value equal to (0f, 0f).
        /// </summary>
        /// <remarks>
        /// This value can  substitute for the general purpose <see cref="Vector2Float"/> identity value.
        /// </remarks>
        public static Point2Float Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        #region Operators

        /// <summary>
        /// Converts a <see cref="System.Drawing.Point"/> into a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Float(System.Drawing.Point point)
        {
            return new Point2Float(point.X, point.Y);
        }

        /// <summary>
        /// Converts a <see cref="System.Drawing.PointF"/> into a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="point"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Float(System.Drawing.PointF point)
        {
            return new Point2Float(point.X, point.Y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Float"/> into a <see cref="System.Drawing.PointF"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="point"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator System.Drawing.PointF(Point2Float point)
        {
            return new System.Drawing.PointF(point.x, point.y);
        }

        /// <summary>
        /// Converts a <see cref="System.Windows.Point"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as the <see cref="Point2Float"/> has less precision
        /// than a <see cref="System.Windows.Point"/>.
        /// As such, some precision may be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(System.Windows.Point point)
        {
            // Goes through Point2Double and its explicit narrowing cast, so each double rounds to
            // the nearest float and large values overflow to infinity.
            return (Point2Float)(Point2Double)point;
        }

        /// <summary>
        /// Converts a <see cref="Point2Float"/> into a <see cref="System.Windows.Point"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// As such, all values from <paramref name="point"/> are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator System.Windows.Point(Point2Float point)
        {
            // Widens through Point2Double; every float is exactly representable as a double, so
            // nothing is lost.
            return (System.Windows.Point)(Point2Double)point;
        }

        /// <summary>
        /// Converts a <see cref="Point2Double"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as the <see cref="Point2Float"/> has less precision
        /// than a <see cref="Point2Double"/>.
        /// As such, some precision may be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Point2Double pt)
        {
            // Rounds each double to the nearest float; magnitudes beyond float range become
            // infinity.
            return new Point2Float((float)pt.x, (float)pt.y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Int32"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Float(Point2Int32 pt)
        {
            // int to float keeps 24 significant bits, so values above 2^24 round; for example
            // 16777217 becomes 16777216.
            return new Point2Float(pt.x, pt.y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Int64"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an implicit cast.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point2Float(Point2Int64 pt)
        {
            // long to float keeps only 24 significant bits, so large coordinates round even though
            // this cast is implicit.
            return new Point2Float(pt.x, pt.y);
        }

        /// <summary>
        /// Converts a <see cref="SizeDouble"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Size.
        /// Some precision may be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(SizeDouble size)
        {
            // Narrows each double component to float, with rounding and possible overflow to
            // infinity.
            return new Point2Float((float)size.width, (float)size.height);
        }

        /// <summary>
        /// Converts a <see cref="SizeFloat"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Size.
        /// As such all values are being mantained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(SizeFloat size)
        {
            return new Point2Float(size.width, size.height);
        }

        /// <summary>
        /// Converts a <see cref="SizeInt32"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Size.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(SizeInt32 size)
        {
            // int components above 2^24 in magnitude round when converted to float.
            return new Point2Float(size.width, size.height);
        }

        /// <summary>
        /// Converts a <see cref="SizeInt64"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Size.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(SizeInt64 size)
        {
            // long components above 2^24 in magnitude round when converted to float.
            return new Point2Float(size.width, size.height);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Double"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Vector.
        /// Some precision may be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Vector2Double vec)
        {
            // Narrows each double component to float, with rounding and possible overflow to
            // infinity.
            return new Point2Float((float)vec.x, (float)vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Float"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Vector.
        /// As such all values are being mantained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Vector2Float vec)
        {
            return new Point2Float(vec.x, vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Int32"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Vector.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Vector2Int32 vec)
        {
            // int components above 2^24 in magnitude round when converted to float.
            return new Point2Float(vec.x, vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Vector2Int64"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast as <see cref="Point2Float"/> denotes a Point
        /// as opposed to a Vector.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(Vector2Int64 vec)
        {
            // long components above 2^24 in magnitude round when converted to float.
            return new Point2Float(vec.x, vec.y);
        }

        /// <summary>
        /// Converts a <see cref="Point2Float"/> to a <see cref="System.Numerics.Vector2"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast.
        /// As such, all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator System.Numerics.Vector2(Point2Float pt)
        {
            // Reinterprets the bits; valid only while this struct and Vector2 both hold exactly
            // two floats in x, y order, or BitCast fails because the sizes differ.
            return Unsafe.BitCast<Point2Float, System.Numerics.Vector2>(pt);
        }

        /// <summary>
        /// Converts a <see cref="System.Numerics.Vector2"/> to a <see cref="Point2Float"/>.
        /// </summary>
        /// <remarks>
        /// This is an explicit cast.
        /// As such, all values are being maintained.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Float(System.Numerics.Vector2 vec)
        {
            // Same layout dependency as the opposite cast: a bitwise copy with no per-field
            // conversion.
            return Unsafe.BitCast<System.Numerics.Vector2, Point2Float>(vec);
        }

        /// <summary>
        /// Returns a new <see cref="Point2Float"/> equal to the input point displaced by the vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator +(Point2Float lhs, Vector2Float rhs)
        {
            return new Point2Float(lhs.x + rhs.x, lhs.y + rhs.y);
        }

        /// <summary>
        /// Transforms the point by the specified matrix.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator *(Point2Float point, in Matrix3x2Float matrix)
        {
            return matrix.Transform(point);
        }

        /// <summary>
        /// Subtracts one <see cref="Point2Float"/> from another to return a
        /// <see cref="Vector2Float" /> (representing the distance between them).
        /// </summary>
        /// <remarks>
        /// The returned vector represents the shortest distance from
        /// the tail and head.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2Float operator -(Point2Float lhs, Point2Float rhs)
        {
            // Point minus point gives a vector; for example (5f, 7f) - (2f, 3f) gives (3f, 4f).
            return new Vector2Float(lhs.x - rhs.x, lhs.y - rhs.y);
        }

        /// <summary>
        /// Returns a new <see cref="Point2Float"/> equal to the vector subtracted from the input point.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator -(Point2Float point, Vector2Float vector)
        {
            return new Point2Float(point.x - vector.x, point.y - vector.y);
        }

        /// <summary>
        /// Negates a <see cref="Point2Float"/> value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float operator -(Point2Float pt)
        {
            return new Point2Float(-pt.x, -pt.y);
        }

        /// <summary>
        /// Tests if two <see cref="Point2Float"/> values are exactly the same (equality operator).
        /// </summary>
        /// <remarks>
        /// If any x or y is <see cref="float.NaN"/>, the points will not be equal.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point2Float lhs, Point2Float rhs)
        {
            // IEEE comparison: NaN components make this false, and 0f equals -0f.
            return lhs.x == rhs.x &&
                   lhs.y == rhs.y;
        }

        /// <summary>
        /// Tests if two <see cref="Point2Float"/> values are different (inequality operator).
        /// </summary>
        /// <remarks>
        /// If any x or y is <see cref="float.NaN"/>, the points will not be equal.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point2Float lhs, Point2Float rhs)
        {
            // Defined as the negation of ==, so any NaN component makes this true.
            return !(lhs == rhs);
        }

        /// <summary>
        /// Tests if <see cref="Point2Float"/> value is exactly the same as System.Drawing.PointF value (equality operator).
        /// </summary>
        public static bool operator ==(Point2Float a, System.Drawing.PointF b)
        {
            // PointF converts to this type without rounding, so this is an exact componentwise
            // comparison with the same NaN rule as ==.
            return a == (Point2Float)b;
        }

        /// <summary>
        /// Tests if point value is different as System.Drawing.PointF value (inequality operator).
        /// </summary>
        public static bool operator !=(Point2Float a, System.Drawing.PointF b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Test if System.Drawing.PointF value is exactly the same as another Point2Float value (equality operator).
        /// </summary>
        public static bool operator ==(System.Drawing.PointF a, Point2Float b)
        {
            // Mirror of the operator above so the comparison works with PointF on either side.
            return (Point2Float)a == b;
        }

        /// <summary>
        /// Tests if System.Drawing.PointF value is different as another Point2Float value (inequality operator).
        /// </summary>
        public static bool operator !=(System.Drawing.PointF a, Point2Float b)
        {
            return !(a == b);
        }

        #endregion

        /// <summary>
        /// Returns a new point, displaced by the given <see cref="Vector2Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float Offset(Point2Float pt, Vector2Float offset)
        {
            return new Point2Float(pt.x + offset.x, pt.y + offset.y);
        }

        /// <summary>
        /// Returns a new point, displaced by the given (dx, dy).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float Offset(Point2Float pt, float dx, float dy)
        {
            return new Point2Float(pt.x + dx, pt.y + dy);
        }

        /// <summary>
        /// Returns a new point, displaced by the given <see cref="Point2Float"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Float Offset(Point2Float pt, Point2Float offset)
        {
            return new Point2Float(pt.x + offset.x, pt.y + offset.y);
        }

        /// <summary>
        /// Gets or sets the X-coordinate value for this <see cref="Point2Float"/>.
        /// </summary>
        public float X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => x;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        /// <summary>
        /// Gets or sets the Y-coordinate value for this <see cref="Point2Float"/>.
        /// </summary>
        public float Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => y;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is equal to the zero <see cref="Point2Float"/>.
        /// </summary>
        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x == 0.0f && y == 0.0f;
        }

        /// <summary>
        /// Returns whether or not the X and Y values of
        /// this <see cref="Point2Float"/> are finite values.
        /// </summary>
        /// <remarks>
        /// X and Y are finite when they are not NaN, positive infinity or negative infinity value.
        /// </remarks>
        public readonly bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => float.IsFinite(x) && float.IsFinite(y);
        }

        /// <summary>
        /// Gets a value indicating whether the X and Y values of
        /// this <see cref="Point2Float"/> are integers.
        /// </summary>
        /// <remarks>
        /// X and Y are integers when they are finite and the integer part is the same as the entire value.
        /// </remarks>
        public readonly bool IsInteger
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => float.IsInteger(x) && float.IsInteger(y);
        }

        /// <summary>
        /// Gets the underlying x- or y-component value of this <see cref="Point2Float" /> instance using zero-based indexing.
        /// </summary>
        /// <param name="index">The index of the component to retrieve.</param>
        /// <value>The value of the component at the specified <paramref name="index"/>.</value>
        /// <remarks>
        /// Only indices 0 and 1 are valid and those return the x and y components respectively.
        /// </remarks>
        /// <exception cref="IndexOutOfRangeException">
        /// The specified <paramref name="index"/> did not have a value of 0 or 1.
        /// </exception>
        public float this[int index]
        {
            readonly get
            {
                // Reinterprets the struct in place as two floats; index 0 reads x and 1 reads y,
                // and any other index throws IndexOutOfRangeException.
                return MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Point2Float, float>()[index];
            }
            set
            {
                // Writes into this instance through the span, so the setter mutates the stored
                // value.
                MemoryMarshal.CreateSpan(ref this, 1).Cast<Point2Float, float>()[index] = value;
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="Point2Float" />.
        /// </summary>
        /// <param name="x">The x-component value of this instance.</param>
        /// <param name="y">The y-component value of this instance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Float(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        static Point2Float IPoint2<Point2Float, float>.Create(float x, float y)
        {
            return new(x, y);
        }

        /// <summary>
        /// Tests if the given <see cref="Point2Float"/> has the same value as this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Point2Float other)
        {
            // float.Equals treats NaN as equal to NaN, unlike ==, so a NaN point Equals itself
            // while == returns false.
            return x.Equals(other.x) && y.Equals(other.y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            // Equal only to a boxed Point2Float; null and other types, including PointF, compare
            // unequal.
            return EquatableUtil.Equals(this, obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="Point2Float" />.
        /// </summary>
        /// <remarks>
        /// This combines the hash codes of the XY values of this <see cref="Point2Float" />.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Consistent with Equals rather than ==, so NaN points hash equally and match as keys.
            return HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode());
        }

        /// <summary>
        /// Parses the input provided as a string and returns a <see cref="Point2Float" />.
        /// </summary>
        /// <param name="source">The input string to parse the vector a's XY coordinates from.</param>
        /// <returns>An instance of <see cref="Point2Float" /> that is the result of parsing the input <paramref name="source" />.</returns>
        /// <remarks>
        /// <para>
        /// This method is operationally equivalent to the <c>Parse(string, IFormatProvider)</c> overload
        /// where <see cref="PaintDotNet.Markup.TypeConverterHelper.InvariantEnglishUS"/> is given as the
        /// format provider.
        /// </para>
        /// </remarks>
        /// <seealso cref="Parse(string, IFormatProvider?)"/>
        /// <seealso cref="PaintDotNet.Markup.TypeConverterHelper.InvariantEnglishUS"/>
        public static Point2Float Parse(string source)
        {
            // Uses InvariantEnglishUS via Point2Impl, while the provider-less TryParse passes
            // null.
            return Point2Impl<Point2Float, float>.Parse(source);
        }

        /// <summary>
        /// Parses the input provided as a string and returns a <see cref="Point2Float" />.
        /// </summary>
        /// <param name="source">The input string to parse the vector a's XY coordinates from.</param>
        /// <param name="provider">The format provider to use when parsing the input <paramref name="source" />.</param>
        /// <returns>An instance of <see cref="Point2Float" /> that is the result of parsing the input <paramref name="source" />.</returns>
        public static Point2Float Parse(string source, IFormatProvider? provider)
        {
            return Point2Impl<Point2Float, float>.Parse(source, provider);
        }

        /// <summary>
        /// Attempts to parse the input provided as a string and then returns a value that indicates whether the parsing
        /// was successful.
        /// </summary>
        /// <param name="s">The input string to parse the vector a's XY coordinates from.</param>
        /// <param name="result">The instance of <see cref="Point2Float" /> that is the result of parsing the input <paramref name="s" />.</param>
        /// <returns><c>true</c> if the parsing was successful; otherwise, <c>false</c>.</returns>
        /// <remarks>
        /// <para>
        /// This method is operationally equivalent to the <c>TryParse(string, IFormatProvider?, out Point2Float)</c>
        /// overload where <c>null</c> is given as the format provider.
        /// </para>
        /// </remarks>
        /// <seealso cref="TryParse(string?, IFormatProvider?, out Point2Float)"/>
        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point2Float result)
        {
            // Passes a null provider through Point2Impl, unlike Parse(string) which uses
            // InvariantEnglishUS.
            return Point2Impl<Point2Float, float>.TryParse(s, out result);
        }

        /// <summary>
        /// Attempts to parse the input provided as a string and then returns a value that indicates whether the parsing
        /// was successful.
        /// </summary>
        /// <param name="s">The input string to parse the vector a's XY coordinates from.</param>
        /// <param name="provider">The format provider to use when parsing the input <paramref name="s" />.</param>
        /// <param name="result">The instance of <see cref="Point2Float" /> that is the result of parsing the input <paramref name="s" />.</param>
        /// <returns><c>true</c> if the parsing was successful; otherwise, <c>false</c>.</returns>
        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Point2Float result)
        {
            return Point2Impl<Point2Float, float>.TryParse(s, provider, out result);
        }

        /// <summary>
        /// Converts to the string representation of this instance.
        /// </summary>
        /// <returns>The string representation of this instance.</returns>
        public override readonly string ToString()
        {
            // Formats with a null format and null provider, so output follows the current culture.
            return Point2Impl<Point2Float, float>.ToString(in this);
        }

        /// <summary>
        /// Converts to the string representation of this instance.
        /// </summary>
        /// <param name="provider">The format provider to use when converting this value.</param>
        /// <returns>The string representation of this instance.</returns>
        public readonly string ToString(IFormatProvider? provider)
        {
            return Point2Impl<Point2Float, float>.ToString(in this, provider);
        }

        /// <summary>
        /// Converts to the string representation of this instance.
        /// </summary>
        /// <param name="format">The anticipated format.</param>
        /// <param name="provider">The format provider to use when converting this value.</param>
        /// <returns>The string representation of this instance.</returns>
        public readonly string ToString(string? format, IFormatProvider? provider)
        {
            return Point2Impl<Point2Float, float>.ToString(in this, format, provider);
        }
    }
}
