using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A value type that represents a 3D vector of <see cref="float"/>.
    /// </summary>
    /// <remarks>
    /// Conversion to and from a <see cref="string"/> uses invariant formatting.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Vector3Float>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Vector3Float>))]
    [DebuggerDisplay($"x={{{nameof(x)}}}, y={{{nameof(y)}}}, z={{{nameof(z)}}}")]
    public struct Vector3Float
        : IEquatable<Vector3Float>, IFormattable, IParseString<Vector3Float>
    {
        /// <summary>
        /// Internal so that related vector and point types can read and build the components
        /// directly.
        /// </summary>
        internal float x;
        internal float y;
        internal float z;

        // It is very useful to have this just on hand.
        // We don't want to leak direct access to it since it's mutable.
        private static readonly object boxedZero = default(Vector3Float);
        public static object BoxedZero => boxedZero ?? default(Vector3Float);

        public static Vector3Float Zero => default(Vector3Float);

        public static explicit operator Vector3Float(Point3Float pt) => new(pt.x, pt.y, pt.z);

        /// <summary>
        /// Ints above 2^24 are not always exact in float: 16777217 becomes 16777216.
        /// </summary>
        public static explicit operator Vector3Float(Point3Int32 pt) => new(pt.x, pt.y, pt.z);

        /// <summary>
        /// Explicit because it narrows. 0.1 rounds to the nearest float, and magnitudes above about
        /// 3.4e38 become infinity.
        /// </summary>
        public static explicit operator Vector3Float(Vector3Double vec) => new((float)vec.x, (float)vec.y, (float)vec.z);

        /// <summary>
        /// Implicit even though large ints can round: 16777217 becomes 16777216.
        /// </summary>
        public static implicit operator Vector3Float(Vector3Int32 vec) => new(vec.x, vec.y, vec.z);

        /// <summary>
        /// Adds the <paramref name="vector"/> to the <paramref name="point"/>, returning a new <see cref="Point3Float"/>.
        /// </summary>
        public static Point3Float operator +(Vector3Float vector, Point3Float point) => new(point.x + vector.x, point.y + vector.y, point.z + vector.z);

        public static Vector3Float operator +(Vector3Float vector1, Vector3Float vector2) => new(vector1.x + vector2.x, vector1.y + vector2.y, vector1.z + vector2.z);

        /// <summary>
        /// Adds the <paramref name="vector"/> to the <paramref name="point"/>, returning a new <see cref="Point3Float"/>.
        /// </summary>
        public static Point3Float operator +(Point3Int32 point, Vector3Float vector) => new(point.x + vector.x, point.y + vector.y, point.z + vector.z);

        /// <summary>
        /// Computes the reciprocal once and multiplies all three components by it, so results may
        /// differ in the last bit from dividing each. A zero scalar gives infinities, and NaN for
        /// zero components.
        /// </summary>
        public static Vector3Float operator /(Vector3Float vector, float scalar) => vector * (1 / scalar);

        public static Vector3Float operator *(float scalar, Vector3Float vector) => new(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        public static Vector3Float operator *(Vector3Float vector, float scalar) => new(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        public static Vector3Float operator -(Vector3Float vector1, Vector3Float vector2) => new(vector1.x - vector2.x, vector1.y - vector2.y, vector1.z - vector2.z);

        public static Vector3Float operator -(Vector3Float vector) => new(-vector.x, -vector.y, -vector.z);

        public static Vector3Float Abs(Vector3Float vec) => new(Math.Abs(vec.x), Math.Abs(vec.y), Math.Abs(vec.z));

        public static Vector3Float Negate(Vector3Float vec) => -vec;

        /// <summary>
        /// Gets or sets the horizontal component of this vector.
        /// </summary>
        public float X
        {
            readonly get => x;
            set => x = value;
        }

        /// <summary>
        /// Gets or sets the vertical component of this vector.
        /// </summary>
        public float Y
        {
            readonly get => y;
            set => y = value;
        }

        /// <summary>
        /// Gets or sets the z-axis component of this vector.
        /// </summary>
        public float Z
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
        /// In float the squares overflow to infinity once a component exceeds about 1.84e19, even
        /// when the true length would fit.
        /// </summary>
        public readonly float Length => MathF.Sqrt(x * x + y * y + z * z);

        public readonly float LengthSquared => x * x + y * y + z * z;

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3Float"/> struct.
        /// </summary>
        /// <param name="x">The horizontal component of this vector.</param>
        /// <param name="y">The vertical component of this vector.</param>
        /// <param name="z">The z-axis component of this vector.</param>
        public Vector3Float(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public readonly bool Equals(Vector3Float other)
        {
            // Uses float.Equals rather than ==, so a NaN component equals NaN, while 0.0 and -0.0
            // still compare equal.
            return this.x.Equals(other.x) && this.y.Equals(other.y) && this.z.Equals(other.z);
        }

        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator ==(Vector3Float lhs, Vector3Float rhs)
        {
            // Follows Equals, so unlike float ==, two vectors holding NaN are equal.
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Vector3Float lhs, Vector3Float rhs)
        {
            return !(lhs == rhs);
        }

        public override readonly int GetHashCode()
        {
            // float.GetHashCode agrees with float.Equals, so vectors that compare equal hash
            // alike.
            return HashCodeUtil.CombineHashCodes(
                x.GetHashCode(),
                y.GetHashCode(),
                z.GetHashCode());
        }

        public static Vector3Float Parse(string source)
        {
            // The invariant provider is the default, so parsing does not depend on the user's
            // current culture.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static Vector3Float Parse(string source, IFormatProvider? formatProvider)
        {
            var th = new TokenizerHelper(source, formatProvider);
            string xString = th.NextTokenRequired();
            string yString = th.NextTokenRequired();
            string zString = th.NextTokenRequired();
            th.LastTokenRequired();

            // Convert.ToSingle throws FormatException on text that is not a number. On .NET 6,
            // magnitudes beyond the float range parse as infinity instead of throwing.
            float x = Convert.ToSingle(xString, formatProvider);
            float y = Convert.ToSingle(yString, formatProvider);
            float z = Convert.ToSingle(zString, formatProvider);

            return new Vector3Float(x, y, z);
        }

        Vector3Float IParseString<Vector3Float>.Parse(string source, IFormatProvider? formatProvider)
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
