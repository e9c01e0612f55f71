using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A value type that represents a 3D vector of <see cref="double"/>.
    /// </summary>
    /// <remarks>
    /// Conversion to and from a <see cref="string"/> uses invariant formatting.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Vector3Double>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Vector3Double>))]
    [DebuggerDisplay($"x={{{nameof(x)}}}, y={{{nameof(y)}}}, z={{{nameof(z)}}}")]
    public struct Vector3Double
        : IEquatable<Vector3Double>, IFormattable, IParseString<Vector3Double>
    {
        /// <summary>
        /// Internal so that related vector and point types can read and build the components
        /// directly.
        /// </summary>
        internal double x;
        internal double y;
        internal double z;

        // It is very useful to have this just on hand.
        // We don't want to leak direct access to it since it's mutable.
        private static readonly object boxedZero = default(Vector3Double);
        public static object BoxedZero => boxedZero ?? default(Vector3Double);

        public static Vector3Double Zero => default(Vector3Double);

        public static explicit operator Vector3Double(Point3Double pt) => new(pt.x, pt.y, pt.z);

        public static explicit operator Vector3Double(Point3Float pt) => new(pt.x, pt.y, pt.z);

        public static explicit operator Vector3Double(Point3Int32 pt) => new(pt.x, pt.y, pt.z);

        /// <summary>
        /// Implicit because every float converts to double exactly.
        /// </summary>
        public static implicit operator Vector3Double(Vector3Float vec) => new(vec.x, vec.y, vec.z);

        /// <summary>
        /// Implicit because every int fits exactly in a double's 53-bit significand.
        /// </summary>
        public static implicit operator Vector3Double(Vector3Int32 vec) => new(vec.x, vec.y, vec.z);

        /// <summary>
        /// Adds the <paramref name="vector"/> to the <paramref name="point"/>, returning a new <see cref="Point3Double"/>.
        /// </summary>
        public static Point3Double operator +(Vector3Double vector, Point3Double point) => new(point.x + vector.x, point.y + vector.y, point.z + vector.z);

        public static Vector3Double operator +(Vector3Double vector1, Vector3Double vector2) => new(vector1.x + vector2.x, vector1.y + vector2.y, vector1.z + vector2.z);

        /// <summary>
        /// Adds the <paramref name="vector"/> to the <paramref name="point"/>, returning a new <see cref="Point3Double"/>.
        /// </summary>
        public static Point3Double operator +(Point3Int32 point, Vector3Double vector) => new(point.x + vector.x, point.y + vector.y, point.z + vector.z);

        /// <summary>
        /// Computes the reciprocal once and multiplies all three components by it. The results may
        /// differ in the last bit from dividing each component. A zero scalar gives infinities, and
        /// NaN for zero components: (1, 0, -2) / 0 is (∞, NaN, -∞).
        /// </summary>
        public static Vector3Double operator /(Vector3Double vector, double scalar) => vector * (1 / scalar);

        public static Vector3Double operator *(double scalar, Vector3Double vector) => new(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        public static Vector3Double operator *(Vector3Double vector, double scalar) => new(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        public static Vector3Double operator -(Vector3Double vector1, Vector3Double vector2) => new(vector1.x - vector2.x, vector1.y - vector2.y, vector1.z - vector2.z);

        public static Vector3Double operator -(Vector3Double vector) => new(-vector.x, -vector.y, -vector.z);

        public static Vector3Double Abs(Vector3Double vec) => new(Math.Abs(vec.x), Math.Abs(vec.y), Math.Abs(vec.z));

        public static Vector3Double Negate(Vector3Double vec) => -vec;

        /// <summary>
        /// Gets or sets the horizontal component of this vector.
        /// </summary>
        public double X
        {
            readonly get => x;
            set => x = value;
        }

        /// <summary>
        /// Gets or sets the vertical component of this vector.
        /// </summary>
        public double Y
        {
            readonly get => y;
            set => y = value;
        }

        /// <summary>
        /// Gets or sets the z-axis component of this vector.
        /// </summary>
        public double Z
        {
            readonly get => z;
            set => z = value;
        }

        /// <summary>
        /// False if any component is NaN or infinite.
        /// </summary>
        public readonly bool IsFinite => x.IsFinite() && y.IsFinite() && z.IsFinite();

        /// <summary>
        /// Uses ==, so -0.0 counts as zero and a NaN component never does.
        /// </summary>
        public readonly bool IsZero => x == 0 && y == 0 && z == 0;

        /// <summary>
        /// The squares overflow to infinity once a component exceeds about 1.34e154, even when the
        /// true length would fit in a double.
        /// </summary>
        public readonly double Length => Math.Sqrt(x * x + y * y + z * z);

        public readonly double LengthSquared => x * x + y * y + z * z;

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3Double"/> struct.
        /// </summary>
        /// <param name="x">The horizontal component of this vector.</param>
        /// <param name="y">The vertical component of this vector.</param>
        /// <param name="z">The z-axis component of this vector.</param>
        public Vector3Double(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public readonly bool Equals(Vector3Double other)
        {
            // Uses double.Equals rather than ==, so a NaN component equals NaN, while 0.0 and -0.0
            // still compare equal. This keeps equality reflexive for hashed collections.
            return this.x.Equals(other.x) && this.y.Equals(other.y) && this.z.Equals(other.z);
        }

        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator ==(Vector3Double lhs, Vector3Double rhs)
        {
            // Follows Equals, so unlike double ==, two vectors holding NaN are equal.
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Vector3Double lhs, Vector3Double rhs)
        {
            return !(lhs == rhs);
        }

        public override readonly int GetHashCode()
        {
            // double.GetHashCode agrees with double.Equals, so vectors that compare equal hash
            // alike, including with -0.0 or NaN.
            return HashCodeUtil.CombineHashCodes(
                x.GetHashCode(),
                y.GetHashCode(),
                z.GetHashCode());
        }

        public static Vector3Double Parse(string source)
        {
            // The invariant provider is the default, so parsing does not depend on the user's
            // current culture.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static Vector3Double Parse(string source, IFormatProvider? formatProvider)
        {
            var th = new TokenizerHelper(source, formatProvider);
            string xString = th.NextTokenRequired();
            string yString = th.NextTokenRequired();
            string zString = th.NextTokenRequired();
            th.LastTokenRequired();

            double x = Convert.ToDouble(xString, formatProvider);
            double y = Convert.ToDouble(yString, formatProvider);
            double z = Convert.ToDouble(zString, formatProvider);

            return new Vector3Double(x, y, z);
        }

        Vector3Double IParseString<Vector3Double>.Parse(string source, IFormatProvider? formatProvider)
        {
            return Parse(source, formatProvider);
        }

        public override readonly string ToString()
        {
            return ToString(null, null);
        }

        public readonly string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        public readonly string ToString(string? format, IFormatProvider? formatProvider)
        {
            return TokenizerHelper.ConvertToString(
                format,
                formatProvider,
                x, y, z);
        }
    }
}
