/*
 * Defines a mutable single-precision 3D point value type with affine arithmetic against
 * Vector3Float, conversions from the double and int point types and from the three vector types,
 * and in-place conversion hooks for generic code. Subtracting points yields a Vector3Float, while
 * adding or subtracting a vector yields a point, all computed in float. Equality uses float.Equals
 * per component, so NaN components match each other, and the hash is built from the same
 * per-component hashes. Text goes through TokenizerHelper in both directions, as three tokens.
 */
using PaintDotNet.Collections;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// This is basically the inverse of <see cref="SizeFloat"/>.
    /// </summary>
    /// <remarks>
    /// It is similar to <see cref="Windows.Foundation.Point"/> but is better
    /// because we can define mathematical operators upon it.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Point3Float>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Point3Float>))]
    [DebuggerDisplay("{X},{Y},{Z}")]
    public struct Point3Float :
        IEquatable<Point3Float>,
        IFormattable,
        IParseString<Point3Float>,
        IConvertibleTo<Point3Double>,
        IConvertibleFrom<Point3Double>,
        IConvertibleFrom<Point3Int32>
    {
        /// <summary>
        /// Internal so Point3Double's conversions can read these fields directly, as its implicit
        /// operator does.
        /// </summary>
        internal float x;
        internal float y;
        internal float z;

        /// <summary>
        /// Shared box of the default point, reused so each read of BoxedZero avoids a new
        /// allocation; a fresh box is made only if the field is null.
        /// </summary>
        private static readonly object boxedZero = default(Point3Float);
        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero ?? default(Point3Float);
        }

        /// <summary>
        /// Sentinels built on each read; a NaN point fails IsFinite yet equals itself through
        /// Equals.
        /// </summary>
        public static Point3Float PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new Point3Float(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        }

        public static Point3Float NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new Point3Float(float.NaN, float.NaN, float.NaN);
        }

        public static Point3Float Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default(Point3Float);
        }

        /// <summary>
        /// Explicit because each (float) cast may lose precision: 0.1 becomes the nearest float,
        /// and magnitudes beyond float.MaxValue become infinity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Point3Double pt) =>
            new Point3Float((float)pt.x, (float)pt.y, (float)pt.z);

        /// <summary>
        /// Implicit even though int to float rounds above 16,777,216 in magnitude; for example
        /// 16,777,217 becomes 16,777,216.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Float(Point3Int32 pt) =>
            new Point3Float(pt.x, pt.y, pt.z);

        /// <summary>
        /// Narrows like the Point3Double conversion; the float vector copies exactly and the int
        /// vector rounds as above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Vector3Double vec) =>
            new Point3Float((float)vec.x, (float)vec.y, (float)vec.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Vector3Float vec) =>
            new Point3Float(vec.x, vec.y, vec.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Vector3Int32 vec) =>
            new Point3Float(vec.x, vec.y, vec.z);

        /// <summary>
        /// Sums are computed in single precision, so adding a small offset to a large coordinate
        /// may leave it unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator +(Point3Float lhs, Vector3Float rhs) =>
            new Point3Float(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);

        /// <summary>
        /// Point minus point gives the displacement; adding that vector back to rhs returns lhs up
        /// to float rounding.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator -(Point3Float lhs, Point3Float rhs) =>
            new Vector3Float(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator -(Point3Float point, Vector3Float vector) =>
            new Point3Float(point.x - vector.x, point.y - vector.y, point.z - vector.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator -(Point3Float pt) =>
            new Point3Float(-pt.x, -pt.y, -pt.z);

        /// <summary>
        /// Same result as the + operator; the overload below takes the three deltas directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float Offset(Point3Float pt, Vector3Float offset) =>
            new Point3Float(pt.x + offset.x, pt.y + offset.y, pt.z + offset.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float Offset(Point3Float pt, float dx, float dy, float dz) =>
            new Point3Float(pt.x + dx, pt.y + dy, pt.z + dz);

        /// <summary>
        /// Setters mutate in place, so a change made through a copy does not reach the original.
        /// </summary>
        public float X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        public float Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        public float Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => z;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => z = value;
        }

        /// <summary>
        /// Every component must pass IsFinite; one NaN or infinity makes the point non-finite.
        /// </summary>
        public bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x.IsFinite() && y.IsFinite() && z.IsFinite();
        }

        /// <summary>
        /// Uses ==, so -0.0f counts as zero and a NaN component makes the result false.
        /// </summary>
        public bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x == 0 && y == 0 && z == 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point3Float(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// float.Equals instead of ==, so NaN equals NaN and 0.0f equals -0.0f, keeping Equals
        /// reflexive and in step with GetHashCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Point3Float other) =>
            x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object obj) =>
            EquatableUtil.Equals<Point3Float, object>(this, obj);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point3Float lhs, Point3Float rhs) =>
            lhs.Equals(rhs);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point3Float lhs, Point3Float rhs) =>
            !(lhs == rhs);

        /// <summary>
        /// Combines each component's own hash, matching the per-component Equals above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode() =>
            HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), z.GetHashCode());

        /// <summary>
        /// Defaults to TypeConverterHelper.InvariantEnglishUS rather than the thread's current
        /// culture.
        /// </summary>
        public static Point3Float Parse(string source) =>
            Parse(source, TypeConverterHelper.InvariantEnglishUS);

        public static Point3Float Parse(string source, IFormatProvider formatProvider)
        {
            // Three tokens are read in X, Y, Z order before LastTokenRequired; each call advances
            // the same tokenizer.
            TokenizerHelper tokenizer = new TokenizerHelper(source, formatProvider);
            string xToken = tokenizer.NextTokenRequired();
            string yToken = tokenizer.NextTokenRequired();
            string zToken = tokenizer.NextTokenRequired();
            tokenizer.LastTokenRequired();

            // Convert.ToSingle reads each token with the given provider; text that is not a number
            // throws FormatException.
            float parsedX = Convert.ToSingle(xToken, formatProvider);
            float parsedY = Convert.ToSingle(yToken, formatProvider);
            float parsedZ = Convert.ToSingle(zToken, formatProvider);
            return new Point3Float(parsedX, parsedY, parsedZ);
        }

        Point3Float IParseString<Point3Float>.Parse(string source, IFormatProvider formatProvider) =>
            Parse(source, formatProvider);

        public override string ToString() =>
            ToString(null, null);

        public string ToString(IFormatProvider formatProvider) =>
            ToString(null, formatProvider);

        /// <summary>
        /// The three components are boxed and formatted by TokenizerHelper with the given format
        /// and provider.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider) =>
            TokenizerHelper.ConvertToString(format, formatProvider, new object[] { x, y, z });

        /// <summary>
        /// Widens through the Point3Double constructor; float to double is exact, so converting
        /// back with the explicit operator returns the same components.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Point3Double IConvertibleTo<Point3Double>.Convert() =>
            new Point3Double(x, y, z);

        /// <summary>
        /// Narrows each component with a float cast and overwrites this instance in place; through
        /// a boxed interface reference, only the box changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IConvertibleFrom<Point3Double>.ConvertFrom(Point3Double value)
        {
            x = (float)value.x;
            y = (float)value.y;
            z = (float)value.z;
        }

        /// <summary>
        /// Overwrites in place, with int components above 16,777,216 in magnitude rounding to the
        /// nearest float.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IConvertibleFrom<Point3Int32>.ConvertFrom(Point3Int32 value)
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }
}
