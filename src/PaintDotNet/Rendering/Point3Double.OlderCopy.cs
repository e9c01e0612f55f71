/*
 * Defines a mutable double-precision 3D point value type with affine arithmetic against
 * Vector3Double, conversions from the float and int point types and from the three vector types,
 * and in-place conversion hooks for generic code. Subtracting points yields a Vector3Double, while
 * adding or subtracting a vector yields a point. Equality uses double.Equals per component, so NaN
 * components match each other, and the hash is built from the same per-component hashes. Parsing
 * and formatting both go through TokenizerHelper with three tokens, one per axis.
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
    /// This is basically the inverse of <see cref="SizeDouble"/>.
    /// </summary>
    /// <remarks>
    /// It is similar to <see cref="Windows.Foundation.Point"/> but is better
    /// because we can define mathematical operators upon it.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Point3Double>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Point3Double>))]
    [DebuggerDisplay("{X},{Y},{Z}")]
    public struct Point3Double :
        IEquatable<Point3Double>,
        IFormattable,
        IParseString<Point3Double>,
        IConvertibleTo<Point3Float>,
        IConvertibleFrom<Point3Float>,
        IConvertibleFrom<Point3Int32>
    {
        /// <summary>
        /// Internal so Point3Float's conversions can read these fields directly, as its explicit
        /// operator does.
        /// </summary>
        internal double x;
        internal double y;
        internal double z;

        /// <summary>
        /// Shared box of the default point, reused so each read of BoxedZero avoids a new
        /// allocation; the getter falls back to a fresh box only if the field is null.
        /// </summary>
        private static readonly object boxedZero = default(Point3Double);
        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero ?? default(Point3Double);
        }

        /// <summary>
        /// Sentinel values built on each read; a NaN point fails IsFinite but still equals itself
        /// through Equals and ==.
        /// </summary>
        public static Point3Double PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new Point3Double(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
        }

        public static Point3Double NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new Point3Double(double.NaN, double.NaN, double.NaN);
        }

        /// <summary>
        /// All three components are 0.0, identical to a default-initialized point.
        /// </summary>
        public static Point3Double Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default(Point3Double);
        }

        /// <summary>
        /// Implicit because every float and every int converts to double exactly, so no information
        /// is lost.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Double(Point3Float pt) =>
            new Point3Double(pt.x, pt.y, pt.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Double(Point3Int32 pt) =>
            new Point3Double(pt.x, pt.y, pt.z);     

        /// <summary>
        /// Explicit, so treating a displacement as a position must be written as a cast; the float
        /// and int vector overloads below widen exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Double(Vector3Double vec) =>
            new Point3Double(vec.x, vec.y, vec.z);        
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Double(Vector3Float vec) =>
            new Point3Double(vec.x, vec.y, vec.z);        

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Double(Vector3Int32 vec) =>
            new Point3Double(vec.x, vec.y, vec.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double operator +(Point3Double lhs, Vector3Double rhs) =>
            new Point3Double(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double operator -(Point3Double pt) =>
            new Point3Double(-pt.x, -pt.y, -pt.z);

        /// <summary>
        /// Point minus point gives a displacement: (1,2,3) - (0,2,5) = vector (1,0,-2), and adding
        /// it back to (0,2,5) returns (1,2,3).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Double operator -(Point3Double lhs, Point3Double rhs) =>
            new Vector3Double(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double operator -(Point3Double point, Vector3Double vector) =>
            new Point3Double(point.x - vector.x, point.y - vector.y, point.z - vector.z);

        /// <summary>
        /// Same result as the + operator; the overload below takes the three deltas without
        /// building a vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double Offset(Point3Double pt, Vector3Double offset) =>
            new Point3Double(pt.x + offset.x, pt.y + offset.y, pt.z + offset.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double Offset(Point3Double pt, double dx, double dy, double dz) =>
            new Point3Double(pt.x + dx, pt.y + dy, pt.z + dz);

        /// <summary>
        /// Setters mutate in place, so a change made through a copy (a local taken from an array
        /// element or a returned value) does not reach the original.
        /// </summary>
        public double X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        public double Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        public double Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => z;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => z = value;
        }

        /// <summary>
        /// Every component must pass IsFinite; one NaN or infinity, as in PositiveInfinity or NaN
        /// above, makes the point non-finite.
        /// </summary>
        public bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x.IsFinite() && y.IsFinite() && z.IsFinite();
        }

        /// <summary>
        /// Uses ==, so -0.0 counts as zero and any NaN component makes the result false.
        /// </summary>
        public bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x == 0 && y == 0 && z == 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point3Double(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// double.Equals instead of ==, so NaN equals NaN and 0.0 equals -0.0; this keeps Equals
        /// reflexive and lets the == operator return true for two NaN points, unlike == on raw
        /// doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Point3Double other) =>
            x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object obj) =>
            EquatableUtil.Equals<Point3Double, object>(this, obj);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point3Double lhs, Point3Double rhs) =>
            lhs.Equals(rhs);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point3Double lhs, Point3Double rhs) =>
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
        public static Point3Double Parse(string source) =>
            Parse(source, TypeConverterHelper.InvariantEnglishUS);

        public static Point3Double Parse(string source, IFormatProvider formatProvider)
        {
            // Three tokens are read in X, Y, Z order before LastTokenRequired; each call advances
            // the same tokenizer.
            TokenizerHelper tokenizer = new TokenizerHelper(source, formatProvider);
            string xToken = tokenizer.NextTokenRequired();
            string yToken = tokenizer.NextTokenRequired();
            string zToken = tokenizer.NextTokenRequired();
            tokenizer.LastTokenRequired();

            // Each token is read with the same provider, so its decimal separator applies; text
            // that is not a number throws FormatException.
            double parsedX = Convert.ToDouble(xToken, formatProvider);
            double parsedY = Convert.ToDouble(yToken, formatProvider);
            double parsedZ = Convert.ToDouble(zToken, formatProvider);
            return new Point3Double(parsedX, parsedY, parsedZ);
        }

        Point3Double IParseString<Point3Double>.Parse(string source, IFormatProvider formatProvider) =>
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
        /// Narrows through Point3Float's explicit operator, so precision is lost and magnitudes
        /// beyond float range become infinity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Point3Float IConvertibleTo<Point3Float>.Convert() =>
            (Point3Float)this;

        /// <summary>
        /// Overwrites this instance in place; when reached through a boxed interface reference,
        /// only the box changes, not the variable it was boxed from.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IConvertibleFrom<Point3Float>.ConvertFrom(Point3Float value)
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }

        /// <summary>
        /// Every int converts to double exactly, so the integer coordinates are preserved.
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
