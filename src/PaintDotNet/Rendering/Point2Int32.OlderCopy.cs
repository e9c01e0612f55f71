/*
 * Defines a mutable integer 2D point value type with affine arithmetic against Vector2Int32,
 * rounding conversions from Point2Double and Point2Float, and conversions to and from the
 * System.Drawing point types. Subtracting two points yields a Vector2Int32, while adding or
 * subtracting a vector yields a point, so positions and displacements stay separate types. Text
 * conversion runs through TokenizerHelper in both directions, and the static Parse is also
 * reachable through the IParseString implementation. Equality compares the two fields directly,
 * and the hash is built from the same two fields, so equal points always hash alike.
 */
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// This is basically the inverse of <see cref="SizeInt32"/>.
    /// </summary>
    /// <remarks>
    /// This is similar to <see cref="System.Drawing.Point"/> and
    /// <see cref="Windows.Foundation.Point"/> but is better because we
    /// can define mathematical operators upon it.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Point2Int32>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Point2Int32>))]
    [DebuggerDisplay("{X},{Y}")]
    public struct Point2Int32 : IEquatable<Point2Int32>, IFormattable, IParseString<Point2Int32>
    {
        /// <summary>
        /// Internal rather than private so sibling rendering types can read components directly, in
        /// the same way the SizeInt32 conversion below reads width and height.
        /// </summary>
        internal int x;
        internal int y;

        /// <summary>
        /// One shared box of the default point, so callers that need zero as an object reuse it
        /// instead of boxing again on each read; the getter boxes a fresh default only if the field
        /// is still null.
        /// </summary>
        private static readonly object boxedZero = default(Point2Int32);
        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero ?? default(Point2Int32);
        }

        /// <summary>
        /// Same value as default(Point2Int32), built fresh on each read.
        /// </summary>
        public static Point2Int32 Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new Point2Int32(0, 0);
        }

        public static implicit operator Point2Int32(Point point) =>
            new Point2Int32(point.X, point.Y);

        public static implicit operator Point(Point2Int32 point) =>
            new Point(point.x, point.y);

        /// <summary>
        /// Widening int to float is exact only up to 16,777,216 in magnitude; beyond that, for
        /// example 16,777,217 becomes 16,777,216.
        /// </summary>
        public static implicit operator PointF(Point2Int32 point) =>
            new PointF(point.x, point.y);

        /// <summary>
        /// Explicit, so reading a size or vector as a position must be written as a cast;
        /// components map one for one (width to X, height to Y).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Int32(SizeInt32 size) =>
            new Point2Int32(size.width, size.height);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point2Int32(Vector2Int32 vec) =>
            new Point2Int32(vec.x, vec.y);

        /// <summary>
        /// The rounding helpers differ only on fractions: for a component of -1.5, Ceiling gives
        /// -1, Floor gives -2, Truncate gives -1 and Round with the default mode gives -2. The int
        /// cast does not clamp, so NaN or values outside the int range do not produce a meaningful
        /// coordinate.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Ceiling(Point2Double pt) =>
            new Point2Int32((int)Math.Ceiling(pt.x), (int)Math.Ceiling(pt.y));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Floor(Point2Double pt) =>
            new Point2Int32((int)Math.Floor(pt.x), (int)Math.Floor(pt.y));

        /// <summary>
        /// With AwayFromZero, 2.5 becomes 3 and -2.5 becomes -3; passing MidpointRounding.ToEven
        /// gives 2 and -2 instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Round(Point2Double pt, MidpointRounding mode = MidpointRounding.AwayFromZero) =>
            new Point2Int32((int)Math.Round(pt.x, mode), (int)Math.Round(pt.y, mode));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Truncate(Point2Double pt) =>
            new Point2Int32((int)Math.Truncate(pt.x), (int)Math.Truncate(pt.y));

        /// <summary>
        /// Float overloads mirror the double ones but use MathF, so components are rounded in
        /// single precision without first widening to double.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Floor(Point2Float pt) =>
            new Point2Int32((int)MathF.Floor(pt.x), (int)MathF.Floor(pt.y));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Ceiling(Point2Float pt) =>
            new Point2Int32((int)MathF.Ceiling(pt.x), (int)MathF.Ceiling(pt.y));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Round(Point2Float pt, MidpointRounding mode = MidpointRounding.AwayFromZero) =>
            new Point2Int32((int)MathF.Round(pt.x, mode), (int)MathF.Round(pt.y, mode));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Truncate(Point2Float pt) =>
            new Point2Int32((int)MathF.Truncate(pt.x), (int)MathF.Truncate(pt.y));

        /// <summary>
        /// No operator adds two points; a point can only be moved by a vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 operator +(Point2Int32 lhs, Vector2Int32 rhs) =>
            new Point2Int32(lhs.x + rhs.x, lhs.y + rhs.y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 operator -(Point2Int32 lhs, Vector2Int32 rhs) =>
            new Point2Int32(lhs.x - rhs.x, lhs.y - rhs.y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 operator -(Point2Int32 pt) =>
            new Point2Int32(-pt.x, -pt.y);

        /// <summary>
        /// Point minus point gives the displacement between them, e.g. (5,7) - (2,3) = vector
        /// (3,4), and (2,3) + that vector returns (5,7).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2Int32 operator -(Point2Int32 lhs, Point2Int32 rhs) =>
            new Vector2Int32(lhs.x - rhs.x, lhs.y - rhs.y);

        /// <summary>
        /// Forwards to the component overload, so both Offset forms match the + operator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Offset(Point2Int32 pt, Vector2Int32 offset) =>
            Offset(pt, offset.x, offset.y);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2Int32 Offset(Point2Int32 pt, int dx, int dy) =>
            new Point2Int32(pt.x + dx, pt.y + dy);

        /// <summary>
        /// The setters mutate in place; on a copy, such as a local taken from a collection, the
        /// change does not reach the original, and assigning to X on a returned value is a compile
        /// error.
        /// </summary>
        public int X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        public int Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        public bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x == 0 && y == 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Int32(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Point2Int32 other) =>
            x == other.x && y == other.y;

        /// <summary>
        /// The boxed comparison is handed to EquatableUtil; the typed overload above compares x and
        /// y.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object obj) =>
            EquatableUtil.Equals<Point2Int32, object>(this, obj);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point2Int32 lhs, Point2Int32 rhs) =>
            lhs.Equals(rhs);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point2Int32 lhs, Point2Int32 rhs) =>
            !(lhs == rhs);

        /// <summary>
        /// Uses exactly the fields Equals compares, keeping hashing consistent with equality.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode() =>
            HashCodeUtil.CombineHashCodes(x, y);

        /// <summary>
        /// Defaults to TypeConverterHelper.InvariantEnglishUS instead of the thread's current
        /// culture.
        /// </summary>
        public static Point2Int32 Parse(string source) =>
            Parse(source, TypeConverterHelper.InvariantEnglishUS);

        public static Point2Int32 Parse(string source, IFormatProvider formatProvider)
        {
            // Exactly two tokens are taken, in X then Y order, before LastTokenRequired is called;
            // each call advances the same tokenizer, so the order matters.
            TokenizerHelper tokenizer = new TokenizerHelper(source, formatProvider);
            string xToken = tokenizer.NextTokenRequired();
            string yToken = tokenizer.NextTokenRequired();
            tokenizer.LastTokenRequired();

            // Convert.ToInt32 throws FormatException for text such as "1.5" and OverflowException
            // outside the int range, so fractional input is rejected, not rounded.
            int parsedX = Convert.ToInt32(xToken, formatProvider);
            int parsedY = Convert.ToInt32(yToken, formatProvider);
            return new Point2Int32(parsedX, parsedY);
        }

        /// <summary>
        /// Lets generic code constrained to IParseString reach the static Parse through an
        /// instance.
        /// </summary>
        Point2Int32 IParseString<Point2Int32>.Parse(string source, IFormatProvider formatProvider) =>
            Parse(source, formatProvider);

        public override string ToString() =>
            ToString(null, null);

        public string ToString(IFormatProvider formatProvider) =>
            ToString(null, formatProvider);

        /// <summary>
        /// Boxes both components and passes them to TokenizerHelper with the given format and
        /// provider; the shorter overloads pass null for whichever they omit.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider) =>
            TokenizerHelper.ConvertToString(format, formatProvider, new object[] { x, y });
    }
}
