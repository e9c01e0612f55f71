/*
 * Holds a mutable 3D point of three float components, mirroring Point3Double at single precision.
 * Conversions from double-based types are explicit because each component is cast to float, while
 * Int32 and Int64 points convert implicitly even though float can't hold every such integer
 * exactly. Subtracting two points yields a Vector3Float, and vector arithmetic moves a point.
 * Parsing, formatting and generic construction go through the shared Point3Impl helper and the
 * IPoint3 Create member.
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
    /// Represents an ordered triple of <c>float</c> values, treated as a point in 3D space.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PaintDotNet.Markup.ParsableTypeConverter<Point3Float>))]
    [ValueSerializer(typeof(PaintDotNet.Markup.ParsableValueSerializer<Point3Float>))]
    [DebuggerDisplay("{X},{Y},{Z}")]
    public struct Point3Float
      : IEquatable<Point3Float>,
        IFormattable,
        IParsable<Point3Float>,
        IPoint3<Point3Float, float>
    {
        /// <summary>
        /// Declaration order x, y, z is what the indexer relies on when it treats the struct as
        /// three consecutive floats.
        /// </summary>
        internal float x;
        internal float y;
        internal float z;

        /// <summary>
        /// A single cached box returned by BoxedZero, avoiding a fresh allocation each time a zero
        /// point is needed as an object.
        /// </summary>
        private static readonly object boxedZero = default(Point3Float);

        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero;
        }

        public static Point3Float PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        }

        /// <summary>
        /// NaN components make this value unequal to itself under ==, but equal under Equals.
        /// </summary>
        public static Point3Float NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(float.NaN, float.NaN, float.NaN);
        }

        public static Point3Float Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Each double is cast to float: values round to the nearest float, and magnitudes beyond
        /// float.MaxValue become infinity, e.g. 1e39 becomes PositiveInfinity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Point3Double pt) => new((float)pt.x, (float)pt.y, (float)pt.z);
        /// <summary>
        /// Implicit even though float has a 24-bit significand: integers up to 2^24 = 16777216 are
        /// exact, but 16777217 rounds to 16777216. The Int64 conversion below rounds the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Float(Point3Int32 pt) => new(pt.x, pt.y, pt.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Float(Point3Int64 pt) => new(pt.x, pt.y, pt.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Vector3Double vec) => new((float)vec.x, (float)vec.y, (float)vec.z);
        /// <summary>
        /// Vector-to-point conversions keep each component; Vector3Int32 and Vector3Int64
        /// components round to float as in the integer point conversions.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Vector3Float vec) => new(vec.x, vec.y, vec.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Vector3Int32 vec) => new(vec.x, vec.y, vec.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Float(Vector3Int64 vec) => new(vec.x, vec.y, vec.z);
        /// <summary>
        /// Arithmetic stays in float, so sums and differences can round or overflow to infinity at
        /// magnitudes where the double point type would not.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator +(Point3Float lhs, Vector3Float rhs) => new(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
        /// <summary>
        /// The difference of two points is a displacement: (5,7,9) - (1,2,3) gives the vector
        /// (4,5,6).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator -(Point3Float lhs, Point3Float rhs) => new(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator -(Point3Float point, Vector3Float vector) => new(point.x - vector.x, point.y - vector.y, point.z - vector.z);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator -(Point3Float pt) => new(-pt.x, -pt.y, -pt.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float Offset(Point3Float pt, Vector3Float offset) => new(pt.x + offset.x, pt.y + offset.y, pt.z + offset.z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float Offset(Point3Float pt, float dx, float dy, float dz) => new(pt.x + dx, pt.y + dy, pt.z + dz);

        /// <summary>
        /// Adds the second point's coordinates as if they were a vector, e.g. (1,2,3) and (4,5,6)
        /// give (5,7,9).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float Offset(Point3Float pt, Point3Float offset) => new(pt.x + offset.x, pt.y + offset.y, pt.z + offset.z);

        public float X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.x;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.x = value;
        }

        public float Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.y;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.y = value;
        }

        public float Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.z;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.z = value;
        }

        public readonly bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => float.IsFinite(this.x) && float.IsFinite(this.y) && float.IsFinite(this.z);
        }

        public readonly bool IsInteger
        {
            // float.IsInteger is false for NaN and infinities, so only finite whole-number
            // components pass.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => float.IsInteger(this.x) && float.IsInteger(this.y) && float.IsInteger(this.z);
        }

        public readonly bool IsZero
        {
            // True for -0.0 components, since -0.0f == 0; false if any component is NaN.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.x == 0 && this.y == 0 && this.z == 0;
        }

        /// <summary>
        /// Reinterprets the 12-byte struct as three floats: index 0 is x, 1 is y, 2 is z. Other
        /// indices throw IndexOutOfRangeException, and the setter modifies this instance through
        /// ref this.
        /// </summary>
        public float this[int index]
        {
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Point3Float, float>()[index];
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Point3Float, float>()[index] = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point3Float(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Static interface member used by generic IPoint3 code to construct a point from
        /// components.
        /// </summary>
        static Point3Float IPoint3<Point3Float, float>.Create(float x, float y, float z) => new(x, y, z);


        /// <summary>
        /// float.Equals treats NaN as equal to NaN, unlike the == operator below, so a NaN point
        /// equals itself here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Point3Float other)
        {
            return this.x.Equals(other.x)
                && this.y.Equals(other.y)
                && this.z.Equals(other.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// IEEE comparison per component: NaN never matches, and 0.0f matches -0.0f.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point3Float lhs, Point3Float rhs)
        {
            return lhs.x == rhs.x
                && lhs.y == rhs.y
                && lhs.z == rhs.z;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point3Float lhs, Point3Float rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Hashes each component with float.GetHashCode, the counterpart of the float.Equals used
        /// in Equals.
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
        /// Parse and TryParse forward to Point3Impl with float as the component type.
        /// </summary>
        public static Point3Float Parse(string source) => Point3Impl<Point3Float, float>.Parse(source);

        public static Point3Float Parse(string source, IFormatProvider? provider) => Point3Impl<Point3Float, float>.Parse(source, provider);

        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point3Float result) => Point3Impl<Point3Float, float>.TryParse(s, out result);

        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Point3Float result) => Point3Impl<Point3Float, float>.TryParse(s, provider, out result);

        /// <summary>
        /// ToString overloads pass the optional format and provider through to Point3Impl.
        /// </summary>
        public override readonly string ToString() => Point3Impl<Point3Float, float>.ToString(in this);

        public readonly string ToString(IFormatProvider? provider) => Point3Impl<Point3Float, float>.ToString(in this, provider);

        public readonly string ToString(string? format, IFormatProvider? provider) => Point3Impl<Point3Float, float>.ToString(in this, format, provider);
    }
}
