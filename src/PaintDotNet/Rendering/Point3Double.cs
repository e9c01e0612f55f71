/*
 * Holds a mutable 3D point of three double components and supplies the arithmetic, conversions,
 * equality and text handling that rendering code uses on it. Points and vectors stay distinct
 * types: subtracting two points gives a Vector3Double, while adding or subtracting a vector moves
 * a point. Other point and vector types convert in through the operators here, with the point
 * types converting implicitly. Parsing and formatting forward to the generic Point3Impl helper,
 * and generic code builds instances through the IPoint3 Create member.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet;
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
    /// Represents an ordered triple of <c>double</c> values, treated as a point in 3D space.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PaintDotNet.Markup.ParsableTypeConverter<Point3Double>))]
    [ValueSerializer(typeof(PaintDotNet.Markup.ParsableValueSerializer<Point3Double>))]
    [DebuggerDisplay("{X},{Y},{Z}")]
    public struct Point3Double
      : IEquatable<Point3Double>,
        IFormattable,
        IParsable<Point3Double>,
        IPoint3<Point3Double, double>
    {
        /// <summary>
        /// The fields are declared in x, y, z order and the indexer reads them as a contiguous run
        /// of doubles, so reordering them or adding a field changes what each index returns.
        /// </summary>
        internal double x;
        internal double y;
        internal double z;

        /// <summary>
        /// Boxed once, so BoxedZero hands out the same object on every call instead of allocating a
        /// new box each time.
        /// </summary>
        private static readonly object boxedZero = default(Point3Double);

        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero;
        }

        public static Point3Double PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
        }

        /// <summary>
        /// Every component is NaN, so this value is never == to itself, though Equals still reports
        /// it equal to another NaN point.
        /// </summary>
        public static Point3Double NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(double.NaN, double.NaN, double.NaN);
        }

        public static Point3Double Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Float and Int32 components convert to double exactly; Int64 components above 2^53 in
        /// magnitude round to the nearest double, e.g. 2^53 + 1 becomes 2^53.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Double(Point3Float pt) => new(pt.x, pt.y, pt.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Double(Point3Int32 pt) => new(pt.x, pt.y, pt.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Double(Point3Int64 pt) => new(pt.x, pt.y, pt.z);
        /// <summary>
        /// Vector conversions copy the components unchanged; only the type changes from
        /// displacement to position.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Double(Vector3Double vec) => new(vec.x, vec.y, vec.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Double(Vector3Float vec) => new(vec.x, vec.y, vec.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Double(Vector3Int32 vec) => new(vec.x, vec.y, vec.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Double(Vector3Int64 vec) => new(vec.x, vec.y, vec.z);
        /// <summary>
        /// There is no point + point operator; Offset(Point3Double, Point3Double) covers that case.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double operator +(Point3Double lhs, Vector3Double rhs) => new(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double operator -(Point3Double pt) => new(-pt.x, -pt.y, -pt.z);
        /// <summary>
        /// The difference of two points is a displacement, e.g. (5,7,9) - (1,2,3) gives the vector
        /// (4,5,6).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Double operator -(Point3Double lhs, Point3Double rhs) => new(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double operator -(Point3Double point, Vector3Double vector) => new(point.x - vector.x, point.y - vector.y, point.z - vector.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double Offset(Point3Double pt, Vector3Double offset) => new(pt.x + offset.x, pt.y + offset.y, pt.z + offset.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double Offset(Point3Double pt, double dx, double dy, double dz) => new(pt.x + dx, pt.y + dy, pt.z + dz);

        /// <summary>
        /// Treats the second point's coordinates as a displacement, so (1,2,3) offset by (4,5,6)
        /// yields (5,7,9), the same as adding the equivalent vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Double Offset(Point3Double pt, Point3Double offset) => new(pt.x + offset.x, pt.y + offset.y, pt.z + offset.z);

        public double X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.x;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.x = value;
        }

        public double Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.y;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.y = value;
        }

        public double Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.z;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.z = value;
        }

        public readonly bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => double.IsFinite(this.x) && double.IsFinite(this.y) && double.IsFinite(this.z);
        }

        /// <summary>
        /// double.IsInteger is false for NaN and infinities, so a point with any non-finite
        /// component is never integral; -0.0 counts as an integer.
        /// </summary>
        public readonly bool IsInteger
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => double.IsInteger(this.x) && double.IsInteger(this.y) && double.IsInteger(this.z);
        }

        /// <summary>
        /// -0.0 == 0 is true, so (-0.0, 0, 0) is zero, while any NaN component makes this false.
        /// </summary>
        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.x == 0 && this.y == 0 && this.z == 0;
        }

        /// <summary>
        /// Views the struct as a span of three doubles (24 bytes / 8): index 0 is x, 1 is y, 2 is
        /// z, and any other index throws IndexOutOfRangeException from the span. The setter writes
        /// through ref this, changing this instance in place.
        /// </summary>
        public double this[int index]
        {
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Point3Double, double>()[index];
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Point3Double, double>()[index] = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point3Double(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Lets generic code constrained to IPoint3 build a point without knowing the concrete
        /// type.
        /// </summary>
        static Point3Double IPoint3<Point3Double, double>.Create(double x, double y, double z) => new(x, y, z);

        /// <summary>
        /// Uses double.Equals, under which NaN equals NaN, so a NaN point equals itself here even
        /// though operator == says otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Point3Double other)
        {
            return this.x.Equals(other.x)
                && this.y.Equals(other.y)
                && this.z.Equals(other.z);
        }

        /// <summary>
        /// [NotNullWhen(true)] tells callers obj is non-null whenever this returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// IEEE comparison: any NaN component makes this false even when comparing a value with
        /// itself. Both this operator and Equals treat 0.0 and -0.0 as equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point3Double lhs, Point3Double rhs)
        {
            return lhs.x == rhs.x
                && lhs.y == rhs.y
                && lhs.z == rhs.z;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point3Double lhs, Point3Double rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Combines the per-component double.GetHashCode values, which pair with the double.Equals
        /// calls used in Equals.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
              this.x.GetHashCode(),
              this.y.GetHashCode(),
              this.z.GetHashCode()
            );
        }

        /// <summary>
        /// All parsing and formatting overloads forward to Point3Impl, the same helper Point3Float
        /// uses, with this type and double as its type arguments.
        /// </summary>
        public static Point3Double Parse(string source) => Point3Impl<Point3Double, double>.Parse(source);

        public static Point3Double Parse(string source, IFormatProvider? provider) => Point3Impl<Point3Double, double>.Parse(source, provider);

        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point3Double result) => Point3Impl<Point3Double, double>.TryParse(s, out result);

        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Point3Double result) => Point3Impl<Point3Double, double>.TryParse(s, provider, out result);

        public override readonly string ToString() => Point3Impl<Point3Double, double>.ToString(in this);

        public readonly string ToString(IFormatProvider? provider) => Point3Impl<Point3Double, double>.ToString(in this, provider);

        public readonly string ToString(string? format, IFormatProvider? provider) => Point3Impl<Point3Double, double>.ToString(in this, format, provider);
    }
}
