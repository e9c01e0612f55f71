/*
 * Holds three 64-bit integer components and supplies the arithmetic, conversions from
 * floating-point vectors, two-component views, indexing, equality, hashing and text conversion for
 * them. Every operator and static helper builds a new vector from per-component results and leaves
 * its operands unchanged. The property setters and the indexer setter are the only members that
 * write to an existing value. Parsing and formatting are handed to the shared generic Vector3Impl
 * helper. The static Create member lets code that knows the type only through IVector3 build
 * instances.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Markup;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents a three-piece (x, y, z) quantity composed of <see cref="long"/> values.
    /// </summary>
    /// <remarks>
    /// Equatable member functions use direct per-element comparison rather than a mathematical operation.
    /// </remarks>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    [TypeConverter(typeof(ParsableTypeConverter<Vector3Int64>))]
    [ValueSerializer(typeof(ParsableValueSerializer<Vector3Int64>))]
    [DebuggerDisplay("x={x}, y={y}, z={z}")]
    public struct Vector3Int64
        : IEquatable<Vector3Int64>
        , IFormattable
        , IParsable<Vector3Int64>
        , IVector3<Vector3Int64, long>
    {
        /// <summary>
        /// The components are internal fields so that other code in the assembly can read them
        /// directly, as the Vector2Int64 and Point3Int64 conversions here do. With sequential
        /// layout, the three longs sit next to each other in x, y, z order, and the indexer depends
        /// on that order.
        /// </summary>
        internal long x;
        internal long y;
        internal long z;

        /// <summary>
        /// Boxed once when the type is initialized. Every read of BoxedZero therefore returns this
        /// same object instead of allocating a new box.
        /// </summary>
        private static readonly object boxedZero = default(Vector3Int64);

        /// <summary>
        /// Gets a boxed value representing <see cref="Zero"/>.
        /// </summary>
        /// <remarks>
        /// This is an optimization to avoid the boxing of the <see cref="Zero"/> value. Only advanced
        /// code that is in "hot spots" of the program should use this in place of <see cref="Zero"/>.
        /// </remarks>
        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero;
        }

        /// <summary>
        /// Gets a value that represents 0.
        /// </summary>
        public static Vector3Int64 Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The default value has all three components at 0.
                return default;
            }
        }

        /// <summary>
        /// Gets a value equal to new Vector3Int64(1, 1, 1).
        /// </summary>
        public static Vector3Int64 One
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new Vector3Int64(1, 1, 1);
            }
        }

#pragma warning disable CS0660 // "Type" defines operator == or operator != but does not override Object.Equals(object o)
#pragma warning disable CS0661 // "Type" defines operator == or operator != but does not override Object.GetHashCode()

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3Int64(Point3Int64 pt)
        {
            // Copies the point's components unchanged. Only the type differs: a position becomes
            // an offset.
            return new Vector3Int64(pt.x, pt.y, pt.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Ceiling(Vector3Double vec)
        {
            // Each component is rounded up before the cast to long. For example, (1.2, -1.7, 3.0)
            // gives (2, -1, 3).
            return new Vector3Int64((long)Math.Ceiling(vec.x), (long)Math.Ceiling(vec.y), (long)Math.Ceiling(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Floor(Vector3Double vec)
        {
            // Each component is rounded down. For example, (1.7, -1.2, 3.0) gives (1, -2, 3).
            return new Vector3Int64((long)Math.Floor(vec.x), (long)Math.Floor(vec.y), (long)Math.Floor(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Round(Vector3Double vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // With the default AwayFromZero mode, 2.5 becomes 3 and -2.5 becomes -3. Passing
            // MidpointRounding.ToEven would turn 2.5 into 2 instead.
            return new Vector3Int64((long)Math.Round(vec.x, mode), (long)Math.Round(vec.y, mode), (long)Math.Round(vec.z, mode));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Truncate(Vector3Double vec)
        {
            // Each component is rounded toward zero. For example, (1.7, -1.7, 0.4) gives (1, -1,
            // 0).
            return new Vector3Int64((long)Math.Truncate(vec.x), (long)Math.Truncate(vec.y), (long)Math.Truncate(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Ceiling(Vector3Float vec)
        {
            // The same rounding up as the Vector3Double overload, but done in single precision
            // with MathF.
            return new Vector3Int64((long)MathF.Ceiling(vec.x), (long)MathF.Ceiling(vec.y), (long)MathF.Ceiling(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Floor(Vector3Float vec)
        {
            return new Vector3Int64((long)MathF.Floor(vec.x), (long)MathF.Floor(vec.y), (long)MathF.Floor(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Round(Vector3Float vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return new Vector3Int64((long)MathF.Round(vec.x, mode), (long)MathF.Round(vec.y, mode), (long)MathF.Round(vec.z, mode));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Truncate(Vector3Float vec)
        {
            return new Vector3Int64((long)MathF.Truncate(vec.x), (long)MathF.Truncate(vec.y), (long)MathF.Truncate(vec.z));
        }

        // Vector-Vector operations

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 operator +(Vector3Int64 vector, Point3Int64 point)
        {
            // Adding an offset to a position gives a position, so the result is a Point3Int64
            // rather than a vector.
            return new Point3Int64(vector.x + point.x, vector.y + point.y, vector.z + point.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator +(Vector3Int64 vector1, Vector3Int64 vector2)
        {
            return new Vector3Int64(vector1.x + vector2.x, vector1.y + vector2.y, vector1.z + vector2.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int64 operator +(Point3Int64 point, Vector3Int64 vector)
        {
            // The same sum with the operands swapped, so point + vector and vector + point both
            // compile and agree.
            return new Point3Int64(vector.x + point.x, vector.y + point.y, vector.z + point.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator /(Vector3Int64 vector1, Vector3Int64 vector2)
        {
            // Integer division, component by component, truncated toward zero. For example, (7,
            // -7, 9) / (2, 2, 3) gives (3, -3, 3). A zero component in vector2 throws
            // DivideByZeroException.
            return new Vector3Int64(vector1.x / vector2.x, vector1.y / vector2.y, vector1.z / vector2.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator /(Vector3Int64 vector1, long scalar)
        {
            // Each component is divided by the same scalar, truncating toward zero, so (7, 8, -9)
            // / 2 gives (3, 4, -4). A scalar of 0 throws DivideByZeroException.
            return new Vector3Int64(vector1.x / scalar, vector1.y / scalar, vector1.z / scalar);

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator *(Vector3Int64 vector1, Vector3Int64 vector2)
        {
            // This is a component-wise product, not a dot or cross product. For example, (2, 3, 4)
            // * (5, 6, 7) gives (10, 18, 28).
            return new Vector3Int64(vector1.x * vector2.x, vector1.y * vector2.y, vector1.z * vector2.z);

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator *(long scalar, Vector3Int64 vector)
        {
            // Scalar on the left. It gives the same result as the vector-times-scalar overload
            // below, so either operand order works.
            return new Vector3Int64(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator *(Vector3Int64 vector, long scalar)
        {
            return new Vector3Int64(vector.x * scalar, vector.y * scalar, vector.z * scalar);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator -(Vector3Int64 vector1, Vector3Int64 vector2)
        {
            // Component-wise difference. Unary negation below is built on this operator.
            return new Vector3Int64(vector1.x - vector2.x, vector1.y - vector2.y, vector1.z - vector2.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 operator -(Vector3Int64 vector)
        {
            // Negation is computed as 0 minus each component. In an unchecked context,
            // long.MinValue stays long.MinValue.
            return default(Vector3Int64) - vector;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Abs(Vector3Int64 vec)
        {
            // Math.Abs throws OverflowException for long.MinValue, so this throws if any component
            // is long.MinValue.
            return new Vector3Int64(Math.Abs(vec.x), Math.Abs(vec.y), Math.Abs(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int64 Negate(Vector3Int64 vec)
        {
            // Delegates to unary minus, so it shares that operator's behavior for long.MinValue.
            return -vec;
        }

        /// <summary>
        /// The x-coordinate.
        /// </summary>
        public long X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.x;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.x = value;
        }

        /// <summary>
        /// The y-coordinate.
        /// </summary>
        public long Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.y = value;
        }

        /// <summary>
        /// The z-coordinate.
        /// </summary>
        public long Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.z;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.z = value;
        }

        public Vector2Int64 XY
        {
            // The getter returns a new Vector2Int64, so changing that copy does not change this
            // vector. To change the components, assign to XY.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Int64(this.x, this.y);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // Only x and y are written; z keeps its value.
                this.x = value.x;
                this.y = value.y;
            }
        }

        public Vector2Int64 XZ
        {
            // The getter pairs x with z, so the result's y slot holds this vector's z.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Int64(this.x, this.z);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The setter maps the pair's second slot back onto z; y is left unchanged.
                this.x = value.x;
                this.z = value.y;
            }
        }

        public Vector2Int64 YZ
        {
            // The getter pairs y with z, so the result's x slot holds this vector's y.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Int64(this.y, this.z);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The setter maps the pair's first slot onto y and its second onto z; x is left
                // unchanged.
                this.y = value.x;
                this.z = value.y;
            }
        }

        public long this[int index]
        {
            readonly get
            {
                // Reinterprets this struct as a span of longs. The struct's 24 bytes become 3
                // elements, so index 0 is x, 1 is y and 2 is z. Any other index throws from the
                // span's bounds check.
                ReadOnlySpan<long> self = MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Vector3Int64, long>();
                return self[index];
            }

            set
            {
                // Unsafe.AsRef turns the readonly reference into a writable one, so the assignment
                // below lands directly in this instance's field.
                Span<long> self = MemoryMarshal.CreateSpan(ref Unsafe.AsRef(in this), 1).Cast<Vector3Int64, long>();
                self[index] = value;
            }
        }

        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // True only when all three components are exactly 0, the same test as comparing
                // with Zero.
                return this.x == 0 && this.y == 0 && this.z == 0;
            }
        }

        /// <summary>
        /// No square root is taken, so the result stays an integer. That makes it usable for
        /// comparing lengths without floating point.
        /// </summary>
        public readonly long LengthSquared
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Each component is widened to long before squaring, so large components do not
                // wrap in long. For example, 50000 squared is 2,500,000,000, which exceeds
                // long.MaxValue. The vector (3, 4, 12) gives 9 + 16 + 144 = 169.
                return (x * x) + (y * y) + (z * z);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int64(long x, long y, long z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Every component gets the same value: new Vector3Int64(5) is (5, 5, 5).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int64(long xyz)
            : this(xyz, xyz, xyz)
        {
        }

        /// <summary>
        /// The pair supplies the last two components: yz.x becomes y and yz.y becomes z. For
        /// example, (1, (2, 3)) gives (1, 2, 3).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int64(long x, Vector2Int64 yz)
            : this(x, yz.x, yz.y)
        {
        }

        /// <summary>
        /// The pair supplies the first two components, and z is appended after them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int64(Vector2Int64 xy, long z)
            : this(xy.x, xy.y, z)
        {
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through the IVector3 interface. It is
        /// the same as calling the three-argument constructor.
        /// </summary>
        static Vector3Int64 IVector3<Vector3Int64, long>.Create(long x, long y, long z) => new(x, y, z);

#pragma warning restore CS0661 // "Type" defines operator == or operator != but does not override Object.GetHashCode()
#pragma warning restore CS0660 // "Type" defines operator == or operator != but does not override Object.Equals(object o)

        #region Equals
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Vector3Int64 other)
        {
            // Goes through operator ==, so typed Equals and == always agree.
            return this == other;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            // Comparison with an arbitrary object is handed to EquatableUtil.
            return EquatableUtil.Equals<Vector3Int64, object>(this, obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Vector3Int64 lhs, Vector3Int64 rhs)
        {
            // Exact comparison of the integer components, with no tolerance. For example, (1, 2,
            // 3) == (1, 2, 4) is false.
            return (lhs.x == rhs.x) && (lhs.y == rhs.y) && (lhs.z == rhs.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Vector3Int64 lhs, Vector3Int64 rhs)
        {
            return !(lhs == rhs);
        }
        #endregion

        #region GetHashCode
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Built only from the three component hashes. Vectors that compare equal therefore
            // always get the same hash code.
            return HashCodeUtil.CombineHashCodes(this.x.GetHashCode(), this.y.GetHashCode(), this.z.GetHashCode());
        }
        #endregion

        #region Parse/TryParse

        /// <summary>
        /// All four parse entry points forward to Vector3Impl, which does the tokenizing and
        /// reports failure.
        /// </summary>
        public static Vector3Int64 Parse(string source)
            => Vector3Impl<Vector3Int64, long>.Parse(source);

        public static Vector3Int64 Parse(string source, IFormatProvider provider)
            => Vector3Impl<Vector3Int64, long>.Parse(source, provider);

        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector3Int64 result)
            => Vector3Impl<Vector3Int64, long>.TryParse(s, out result);

        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector3Int64 result)
            => Vector3Impl<Vector3Int64, long>.TryParse(s, provider, out result);

        #endregion

        #region ToString

        /// <summary>
        /// Formatting is likewise delegated to Vector3Impl. The overloads differ only in the format
        /// string and provider they pass along.
        /// </summary>
        public override readonly string ToString()
            => Vector3Impl<Vector3Int64, long>.ToString(in this);

        public readonly string ToString(IFormatProvider provider)
            => Vector3Impl<Vector3Int64, long>.ToString(in this, provider);

        public readonly string ToString(string format, IFormatProvider provider)
            => Vector3Impl<Vector3Int64, long>.ToString(in this, format, provider);

        #endregion
    }
}
