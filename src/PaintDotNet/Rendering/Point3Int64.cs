using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using CommunityToolkit.HighPerformance;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents a 3D point within an integer coordinate space.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{X},{Y},{Z}")]
    [TypeConverter(typeof(Markup.ParsableTypeConverter<Point3Int64>))]
    [ValueSerializer(typeof(Markup.ParsableValueSerializer<Point3Int64>))]
    public partial struct Point3Int64
        : IEquatable<Point3Int64>
        , IFormattable
        , IParsable<Point3Int64>
        , IPoint3<Point3Int64, long>
    {
        /// <summary>
        /// The three fields are declared in X, Y, Z order and are the struct's only instance
        /// fields. The indexer reinterprets the struct as three consecutive longs, so adding,
        /// removing or reordering fields changes what each index reads.
        /// </summary>
        internal long x;
        internal long y;
        internal long z;

        /// <summary>
        /// Gets a zero-valued <see cref="object"/> that represents <see cref="Zero"/>.
        /// </summary>
        public static object BoxedZero
        {
            // This getter falls back to boxing a fresh default only if it runs before the static
            // field has been assigned during type initialization.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero ?? default(Point3Int64);
        }

        /// <summary>
        /// This is boxed once at type initialization, so every caller of BoxedZero shares one heap
        /// object instead of allocating a new box on each read.
        /// </summary>
        private static readonly object boxedZero = Zero;

        /// <summary>
        /// Gets a <see cref="Point3Int64"/> with zero values for all components.
        /// </summary>
        public static Point3Int64 Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Converts a <see cref="Point3Int32"/> to a <see cref="Point3Int64"/>.
        /// </summary>
        /// <remarks>
        /// This performs a widening cast.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Point3Int64(Point3Int32 pt)
        {
            return new(pt.x, pt.y, pt.z);
        }

        /// <summary>
        /// Converts a <see cref="Vector3Int32"/> to a <see cref="Point3Int64"/> by
        /// simply copying its components.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Int64(Vector3Int32 vec)
        {
            return new(vec.x, vec.y, vec.z);
        }

        /// <summary>
        /// Converts a <see cref="Vector3Int64"/> to a <see cref="Point3Int64"/> by
        /// simply copying its components.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Int64(Vector3Int64 vec)
        {
            return new(vec.x, vec.y, vec.z);
        }

        /// <summary>
        /// Converts a <see cref="Point3Double"/> to a <see cref="Point3Int64"/> by
        /// casting each component.
        /// </summary>
        /// <remarks>
        /// This method performs a narrowing cast, which means data precision will be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Int64(Point3Double pt)
        {
            // The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2. NaN or values
            // outside the long range do not produce a meaningful coordinate.
            return new((long)pt.x, (long)pt.y, (long)pt.z);
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by rounding up the components
        /// of <paramref name="pt"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Ceiling(Point3Double pt)
        {
            // Rounding happens in double before the cast, so -1.2 becomes -1 and 1.2 becomes 2.
            // Results beyond the long range do not convert meaningfully.
            return new(
                (long)Math.Ceiling(pt.x),
                (long)Math.Ceiling(pt.y),
                (long)Math.Ceiling(pt.z)
            );
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by rounding down the components
        /// of <paramref name="pt"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Floor(Point3Double pt)
        {
            // The floor is taken before the cast, so -1.2 becomes -2, whereas a plain cast would
            // give -1.
            return new(
                (long)Math.Floor(pt.x),
                (long)Math.Floor(pt.y),
                (long)Math.Floor(pt.z)
            );
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by rounding the components
        /// of <paramref name="pt"/> to the nearest integer.
        /// </summary>
        /// <param name="pt">The <see cref="Point3Double"/> to round.</param>
        /// <param name="mode">Specifies how a value midway between two integers is rounded.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Round(Point3Double pt, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // With the default AwayFromZero, 2.5 becomes 3 and -2.5 becomes -3. Passing ToEven
            // gives 2 and -2 instead.
            return new Point3Int64(
                (long)Math.Round(pt.x, mode),
                (long)Math.Round(pt.y, mode),
                (long)Math.Round(pt.z, mode)
            );
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by truncating the components
        /// of <paramref name="pt"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Truncate(Point3Double pt)
        {
            // Truncate followed by a cast matches the explicit conversion operator. This form
            // makes the rounding direction explicit at call sites.
            return new(
                (long)Math.Truncate(pt.x),
                (long)Math.Truncate(pt.y),
                (long)Math.Truncate(pt.z)
            );
        }

        /// <summary>
        /// Converts a <see cref="Point3Float"/> to a <see cref="Point3Int64"/> by
        /// casting each component.
        /// </summary>
        /// <remarks>
        /// This method performs a narrowing cast, which means data precision will be lost.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Point3Int64(Point3Float pt)
        {
            // A float has only a 24-bit significand, so whole numbers above 2^24 (16,777,216) may
            // already be inexact before they are cast.
            return new((long)pt.x, (long)pt.y, (long)pt.z);
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by rounding down the components
        /// of <paramref name="pt"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Floor(Point3Float pt)
        {
            return new(
                (long)MathF.Floor(pt.x),
                (long)MathF.Floor(pt.y),
                (long)MathF.Floor(pt.z)
            );
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by rounding up the components
        /// of <paramref name="pt"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Ceiling(Point3Float pt)
        {
            return new(
                (long)MathF.Ceiling(pt.x),
                (long)MathF.Ceiling(pt.y),
                (long)MathF.Ceiling(pt.z)
            );
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by rounding the components
        /// of <paramref name="pt"/> to the nearest integer.
        /// </summary>
        /// <param name="pt">The <see cref="Point3Float"/> to round.</param>
        /// <param name="mode">Specifies how a value midway between two integers is rounded.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Round(Point3Float pt, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // This has the same midpoint rule as the double overload but rounds in single
            // precision. For example, 0.5f becomes 1 under AwayFromZero.
            return new(
                (long)MathF.Round(pt.x, mode),
                (long)MathF.Round(pt.y, mode),
                (long)MathF.Round(pt.z, mode)
            );
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by truncating the components
        /// of <paramref name="pt"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Truncate(Point3Float pt)
        {
            return new(
                (long)MathF.Truncate(pt.x),
                (long)MathF.Truncate(pt.y),
                (long)MathF.Truncate(pt.z)
            );
        }

        /// <summary>
        /// Adds a <see cref="Point3Int64"/> to a <see cref="Vector3Int64"/>, resulting in a new
        /// <see cref="Point3Int64"/>.
        /// </summary>
        /// <seealso cref="Offset(Point3Int64, long, long, long)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 operator +(Point3Int64 lhs, Vector3Int64 rhs)
        {
            // The addition is unchecked, so a component that passes long.MaxValue wraps to a
            // negative value instead of throwing.
            return new(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
        }

        /// <summary>
        /// Subtracts a <see cref="Vector3Int64"/> from a <see cref="Point3Int64"/>, resulting in a new
        /// <see cref="Point3Int64"/>.
        /// </summary>
        /// <seealso cref="Offset(Point3Int64, long, long, long)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 operator -(Point3Int64 lhs, Vector3Int64 rhs)
        {
            return new(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
        }

        /// <summary>
        /// Negates each component of a <see cref="Point3Int64"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 operator -(Point3Int64 pt)
        {
            // Negating long.MinValue wraps back to long.MinValue in an unchecked context.
            return new(-pt.x, -pt.y, -pt.z);
        }

        /// <summary>
        /// Subtracting two points yields the vector from rhs to lhs. For example, (5,7,9) - (1,2,3)
        /// gives (4,5,6).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator -(Point3Int64 lhs, Point3Int64 rhs)
        {
            return new(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
        }

        /// <summary>
        /// This forwards to the per-component overload, so both forms share the same unchecked
        /// arithmetic.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Offset(Point3Int64 pt, Vector3Int64 offset)
        {
            return Offset(pt, offset.x, offset.y, offset.z);
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by offsetting <paramref name="pt"/> by <paramref name="dx"/>
        /// horizontally, <paramref name="dy"/> vertically, and <paramref name="dz"/> depth-wise.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Offset(Point3Int64 pt, long dx, long dy, long dz)
        {
            return new(pt.x + dx, pt.y + dy, pt.z + dz);
        }

        /// <summary>
        /// Calculates a new <see cref="Point3Int64"/> by offsetting <paramref name="pt"/> by <paramref name="offset"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 Offset(Point3Int64 pt, Point3Int64 offset)
        {
            // This treats the second point as a displacement from the origin. The result is the
            // same as adding its components as a vector.
            return new(pt.x + offset.x, pt.y + offset.y, pt.z + offset.z);
        }

        /// <summary>
        /// Gets or sets the horizontal position of this <see cref="Point3Int64"/>.
        /// </summary>
        public long X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => x;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        /// <summary>
        /// Gets or sets the vertical position of this <see cref="Point3Int64"/>.
        /// </summary>
        public long Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => y;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        /// <summary>
        /// Gets or sets the depth-wise position of this <see cref="Point3Int64"/>.
        /// </summary>
        public long Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => z;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => z = value;
        }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="X"/>, <see cref="Y"/>,
        /// and <see cref="Z"/> properties are all equal to zero.
        /// </summary>
        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return x == 0 &&
                    y == 0 &&
                    z == 0;
            }
        }

        /// <summary>
        /// Gets or sets one of the field values, based on the index.
        /// </summary>
        /// <param name="index">
        /// The index of the field. Valid values are:
        /// 0 = <see cref="X"/>, 1 = <see cref="Y"/>, 2 = <see cref="Z"/>.
        /// </param>
        /// <returns>The value of the indexed field.</returns>
        /// <exception cref="IndexOutOfRangeException">
        /// <paramref name="index"/> is out of range.
        /// </exception>
        public long this[int index]
        {
            // The index is bounds-checked by the three-element span, so values outside 0..2 throw
            // IndexOutOfRangeException and never read past the struct.
            readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Point3Int64, long>()[index];
            // The write goes through a span over this instance, so it modifies the point in place.
            // On a copy held in a readonly location, the change is not visible to the caller.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Point3Int64, long>()[index] = value;
        }
    }
}
