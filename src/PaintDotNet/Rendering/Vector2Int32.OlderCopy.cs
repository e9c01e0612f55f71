/*
 * Defines a mutable 2D integer vector value type with arithmetic operators, conversions from
 * points, sizes and floating-point vectors, component-wise equality and text round-tripping. Parse
 * splits a string with TokenizerHelper into two tokens and converts each with Convert.ToInt32,
 * while ToString hands both components back to TokenizerHelper.ConvertToString, so the two paths
 * share one text layout. Equality compares components exactly and the hash combines both component
 * hashes, so equal vectors hash alike.
 */
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A value type that represents a 2D vector of <see cref="int"/>.
    /// </summary>
    /// <remarks>
    /// Conversion to and from a <see cref="string"/> uses invariant formatting.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Vector2Int32>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Vector2Int32>))]
    [DebuggerDisplay($"x={{{nameof(x)}}}, y={{{nameof(y)}}}")]
    public struct Vector2Int32
        : IEquatable<Vector2Int32>, IFormattable, IParseString<Vector2Int32>
    {
        internal int x;
        internal int y;

        // It is very useful to have this just on hand.
        // We don't want to leak direct access to it since it's mutable.
        private static readonly object boxedZero = default(Vector2Int32);
        /// <summary>
        /// Callers get the one shared box from the static field; the fallback boxes a fresh zero
        /// only if the field is read while still null.
        /// </summary>
        public static object BoxedZero => boxedZero ?? default(Vector2Int32);

        public static Vector2Int32 Zero => default(Vector2Int32);

        public static explicit operator Vector2Int32(Point2Int32 pt) => new(pt.x, pt.y);

        public static explicit operator Vector2Int32(SizeInt32 size) => new(size.width, size.height);

        /// <summary>
        /// Rounds each component up, e.g. (1.2, -1.2) gives (2, -1); under the default unchecked
        /// context, values outside the int range give an unspecified result.
        /// </summary>
        public static Vector2Int32 Ceiling(Vector2Double vec) => new((int)Math.Ceiling(vec.x), (int)Math.Ceiling(vec.y));

        /// <summary>
        /// Rounds each component down, e.g. (1.2, -1.2) gives (1, -2).
        /// </summary>
        public static Vector2Int32 Floor(Vector2Double vec) => new((int)Math.Floor(vec.x), (int)Math.Floor(vec.y));

        /// <summary>
        /// With the default AwayFromZero, (2.5, -2.5) gives (3, -3); passing ToEven gives (2, -2).
        /// </summary>
        public static Vector2Int32 Round(Vector2Double vec, MidpointRounding mode = MidpointRounding.AwayFromZero) =>
            new((int)Math.Round(vec.x, mode), (int)Math.Round(vec.y, mode));

        /// <summary>
        /// Drops the fraction toward zero, e.g. (1.7, -1.7) gives (1, -1).
        /// </summary>
        public static Vector2Int32 Truncate(Vector2Double vec) => new((int)Math.Truncate(vec.x), (int)Math.Truncate(vec.y));

        /// <summary>
        /// These float overloads behave like the double ones, using MathF instead of Math.
        /// </summary>
        public static Vector2Int32 Ceiling(Vector2Float vec) => new((int)MathF.Ceiling(vec.x), (int)MathF.Ceiling(vec.y));

        public static Vector2Int32 Floor(Vector2Float vec) => new((int)MathF.Floor(vec.x), (int)MathF.Floor(vec.y));

        public static Vector2Int32 Round(Vector2Float vec, MidpointRounding mode = MidpointRounding.AwayFromZero) =>
            new((int)MathF.Round(vec.x, mode), (int)MathF.Round(vec.y, mode));

        public static Vector2Int32 Truncate(Vector2Float vec) => new((int)MathF.Truncate(vec.x), (int)MathF.Truncate(vec.y));

        /// <summary>
        /// Adds the <paramref name="vector"/> to the <paramref name="point"/>, returning a new <see cref="Point2Int32"/>.
        /// </summary>
        public static Point2Int32 operator +(Vector2Int32 vector, Point2Int32 point) => new(point.x + vector.x, point.y + vector.y);

        /// <summary>
        /// Integer addition wraps silently on overflow in the default unchecked context.
        /// </summary>
        public static Vector2Int32 operator +(Vector2Int32 vector1, Vector2Int32 vector2) => new(vector1.x + vector2.x, vector1.y + vector2.y);

        public static Vector2Int32 operator *(int scalar, Vector2Int32 vector) => new(vector.x * scalar, vector.y * scalar);

        public static Vector2Int32 operator *(Vector2Int32 vector, int scalar) => new(vector.x * scalar, vector.y * scalar);

        public static Vector2Int32 operator -(Vector2Int32 vector1, Vector2Int32 vector2) => new(vector1.x - vector2.x, vector1.y - vector2.y);

        /// <summary>
        /// Under unchecked arithmetic, negating int.MinValue yields int.MinValue.
        /// </summary>
        public static Vector2Int32 operator -(Vector2Int32 vector) => new(-vector.x, -vector.y);

        /// <summary>
        /// Math.Abs throws OverflowException for a component equal to int.MinValue.
        /// </summary>
        public static Vector2Int32 Abs(Vector2Int32 vec) => new(Math.Abs(vec.x), Math.Abs(vec.y));

        public static Vector2Int32 Negate(Vector2Int32 vec) => -vec;

        /// <summary>
        /// Gets or sets the horizontal component of this vector.
        /// </summary>
        public int X
        {
            readonly get => x;
            set => x = value;
        }

        /// <summary>
        /// Gets or sets the vertical component of this vector.
        /// </summary>
        public int Y
        {
            readonly get => y;
            set => y = value;
        }

        public readonly bool IsZero => x == 0 && y == 0;

        /// <summary>
        /// Each component is widened to long before multiplying, so (46341, 0) gives 2147488281
        /// instead of wrapping in 32-bit arithmetic.
        /// </summary>
        public readonly long LengthSquared => (long)x * x + (long)y * y;

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector2Int32"/> struct.
        /// </summary>
        /// <param name="x">The horizontal component of this vector.</param>
        /// <param name="y">The vertical component of this vector.</param>
        public Vector2Int32(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public readonly bool Equals(Vector2Int32 other)
        {
            // Exact integer comparison of both components; this is what the == and != operators
            // rely on.
            return this.x == other.x && this.y == other.y;
        }

        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator ==(Vector2Int32 lhs, Vector2Int32 rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Vector2Int32 lhs, Vector2Int32 rhs)
        {
            return !(lhs == rhs);
        }

        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                x.GetHashCode(),
                y.GetHashCode());
        }

        public static Vector2Int32 Parse(string source)
        {
            // Without a provider, the InvariantEnglishUS provider is used, so results do not
            // depend on the current culture.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static Vector2Int32 Parse(string source, IFormatProvider? formatProvider)
        {
            // Both tokens are required and LastTokenRequired is called after them, so the text
            // must hold exactly the two components.
            var th = new TokenizerHelper(source, formatProvider);
            string xString = th.NextTokenRequired();
            string yString = th.NextTokenRequired();
            th.LastTokenRequired();

            // Convert.ToInt32 throws FormatException for non-numeric text and OverflowException
            // for values outside the int range.
            int x = Convert.ToInt32(xString, formatProvider);
            int y = Convert.ToInt32(yString, formatProvider);

            return new Vector2Int32(x, y);
        }

        Vector2Int32 IParseString<Vector2Int32>.Parse(string source, IFormatProvider? formatProvider)
        {
            // Explicit interface implementation that forwards to the static Parse so generic code
            // using IParseString can build a value.
            return Parse(source, formatProvider);
        }

        public override readonly string ToString()
        {
            // Passes null for both format and provider, leaving their handling to ConvertToString.
            return ToString(null, null);
        }

        public readonly string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        public readonly string ToString(string? format, IFormatProvider? formatProvider)
        {
            // Writes x then y, the order Parse reads them back.
            return TokenizerHelper.ConvertToString(
                format,
                formatProvider,
                x, y);
        }
    }
}
