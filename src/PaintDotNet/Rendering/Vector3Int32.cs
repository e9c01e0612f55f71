/*
 * Holds a mutable three-component vector of 32-bit integers. It builds values from double or float
 * vectors by rounding each component, adds vectors to Point3Int32 points, and does component-wise
 * arithmetic. It also exposes two-component swizzles and an indexer that reads the fields as raw
 * memory. Equality and hashing compare the three fields exactly, and text parsing and formatting
 * are handed to the generic Vector3Impl helper. None of the arithmetic is wrapped in checked or
 * unchecked blocks, so integer overflow follows the project's overflow-checking setting.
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
    /// Represents a three-piece (x, y, z) quantity composed of <see cref="int"/> values.
    /// </summary>
    /// <remarks>
    /// Equatable member functions use direct per-element comparison rather than a mathematical operation.
    /// </remarks>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    [TypeConverter(typeof(ParsableTypeConverter<Vector3Int32>))]
    [ValueSerializer(typeof(ParsableValueSerializer<Vector3Int32>))]
    [DebuggerDisplay("x={x}, y={y}, z={z}")]
    public struct Vector3Int32
        : IEquatable<Vector3Int32>
        , IFormattable
        , IParsable<Vector3Int32>
        , IVector3<Vector3Int32, int>
    {
        /// <summary>
        /// The declaration order x, y, z together with the sequential layout is what the indexer
        /// relies on when it reinterprets the struct as three consecutive ints, so reordering or
        /// adding fields changes what each index returns.
        /// </summary>
        internal int x;
        internal int y;
        internal int z;

        /// <summary>
        /// The default value is boxed once when the type is initialized, so every read of BoxedZero
        /// returns the same object instead of allocating a new box.
        /// </summary>
        private static readonly object boxedZero = default(Vector3Int32);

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
        public static Vector3Int32 Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The default value has all three components set to 0, which is the zero vector.
                return default;
            }
        }

        /// <summary>
        /// Gets a value equal to new Vector3Int32(1, 1, 1).
        /// </summary>
        public static Vector3Int32 One
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new Vector3Int32(1, 1, 1);
            }
        }

#pragma warning disable CS0660 // "Type" defines operator == or operator != but does not override Object.Equals(object o)
#pragma warning disable CS0661 // "Type" defines operator == or operator != but does not override Object.GetHashCode()

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3Int32(Point3Int32 pt)
        {
            // Copies each component unchanged; the operator is explicit so that turning a point
            // into a vector is always a visible choice.
            return new Vector3Int32(pt.x, pt.y, pt.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Ceiling(Vector3Double vec)
        {
            // Each component is rounded up before the cast to int, so (1.2, -1.2, 3.0) becomes (2,
            // -1, 3); NaN or values outside the int range give no meaningful result from the cast.
            return new Vector3Int32((int)Math.Ceiling(vec.x), (int)Math.Ceiling(vec.y), (int)Math.Ceiling(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Floor(Vector3Double vec)
        {
            // Rounds each component toward negative infinity, so (1.7, -1.2, 0.0) becomes (1, -2,
            // 0).
            return new Vector3Int32((int)Math.Floor(vec.x), (int)Math.Floor(vec.y), (int)Math.Floor(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Round(Vector3Double vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            // With the default AwayFromZero mode, 2.5 becomes 3 and -2.5 becomes -3; passing
            // MidpointRounding.ToEven turns 2.5 into 2 instead.
            return new Vector3Int32((int)Math.Round(vec.x, mode), (int)Math.Round(vec.y, mode), (int)Math.Round(vec.z, mode));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Truncate(Vector3Double vec)
        {
            // Drops the fractional part toward zero, so (1.7, -1.7, 0.4) becomes (1, -1, 0),
            // unlike Floor, which gives -2 for -1.7.
            return new Vector3Int32((int)Math.Truncate(vec.x), (int)Math.Truncate(vec.y), (int)Math.Truncate(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Ceiling(Vector3Float vec)
        {
            // Same as the double overload but uses MathF, so each component is rounded in single
            // precision before the cast.
            return new Vector3Int32((int)MathF.Ceiling(vec.x), (int)MathF.Ceiling(vec.y), (int)MathF.Ceiling(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Floor(Vector3Float vec)
        {
            return new Vector3Int32((int)MathF.Floor(vec.x), (int)MathF.Floor(vec.y), (int)MathF.Floor(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Round(Vector3Float vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return new Vector3Int32((int)MathF.Round(vec.x, mode), (int)MathF.Round(vec.y, mode), (int)MathF.Round(vec.z, mode));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Truncate(Vector3Float vec)
        {
            return new Vector3Int32((int)MathF.Truncate(vec.x), (int)MathF.Truncate(vec.y), (int)MathF.Truncate(vec.z));
        }

        // Vector-Vector operations

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int32 operator +(Vector3Int32 vector, Point3Int32 point)
        {
            // Adding a vector to a point translates the point, so the result is a point rather
            // than a vector.
            return new Point3Int32(vector.x + point.x, vector.y + point.y, vector.z + point.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator +(Vector3Int32 vector1, Vector3Int32 vector2)
        {
            return new Vector3Int32(vector1.x + vector2.x, vector1.y + vector2.y, vector1.z + vector2.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Int32 operator +(Point3Int32 point, Vector3Int32 vector)
        {
            // Gives the same sum as the vector-first overload, so addition between points and
            // vectors works in either operand order.
            return new Point3Int32(vector.x + point.x, vector.y + point.y, vector.z + point.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator /(Vector3Int32 vector1, Vector3Int32 vector2)
        {
            // Divides each component separately with integer division, which truncates toward
            // zero: (7, -7, 9) / (2, 2, 3) gives (3, -3, 3). A zero in any divisor component
            // throws DivideByZeroException.
            return new Vector3Int32(vector1.x / vector2.x, vector1.y / vector2.y, vector1.z / vector2.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator /(Vector3Int32 vector1, int scalar)
        {
            // Each component is divided by the same scalar, and a scalar of 0 throws
            // DivideByZeroException.
            return new Vector3Int32(vector1.x / scalar, vector1.y / scalar, vector1.z / scalar);

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator *(Vector3Int32 vector1, Vector3Int32 vector2)
        {
            // Multiplies matching components, so (2, 3, 4) * (5, 6, 7) gives (10, 18, 28); this is
            // not a dot product.
            return new Vector3Int32(vector1.x * vector2.x, vector1.y * vector2.y, vector1.z * vector2.z);

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator *(int scalar, Vector3Int32 vector)
        {
            // Mirrors the vector-first overload so a scalar can be written on either side.
            return new Vector3Int32(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator *(Vector3Int32 vector, int scalar)
        {
            return new Vector3Int32(vector.x * scalar, vector.y * scalar, vector.z * scalar);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator -(Vector3Int32 vector1, Vector3Int32 vector2)
        {
            return new Vector3Int32(vector1.x - vector2.x, vector1.y - vector2.y, vector1.z - vector2.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 operator -(Vector3Int32 vector)
        {
            // Negation is done as subtraction from the zero vector, so its overflow behavior is
            // exactly that of the subtraction operator.
            return default(Vector3Int32) - vector;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Abs(Vector3Int32 vec)
        {
            // Math.Abs throws OverflowException for int.MinValue, so a component equal to
            // int.MinValue makes this method throw.
            return new Vector3Int32(Math.Abs(vec.x), Math.Abs(vec.y), Math.Abs(vec.z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Int32 Negate(Vector3Int32 vec)
        {
            // Same as the unary minus operator, offered as a named method.
            return -vec;
        }

        /// <summary>
        /// The x-coordinate.
        /// </summary>
        public int X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.x;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.x = value;
        }

        /// <summary>
        /// The y-coordinate.
        /// </summary>
        public int Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.y = value;
        }

        /// <summary>
        /// The z-coordinate.
        /// </summary>
        public int Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => this.z;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.z = value;
        }

        /// <summary>
        /// The getter builds a new Vector2Int32 from x and y; the setter writes only x and y and
        /// leaves z unchanged.
        /// </summary>
        public Vector2Int32 XY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Int32(this.x, this.y);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.y = value.y;
            }
        }

        /// <summary>
        /// The setter maps the incoming vector's y to this vector's z, so XZ = (5, 9) sets x to 5
        /// and z to 9.
        /// </summary>
        public Vector2Int32 XZ
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Int32(this.x, this.z);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.z = value.y;
            }
        }

        /// <summary>
        /// The incoming x goes to y and the incoming y goes to z, while x is left unchanged.
        /// </summary>
        public Vector2Int32 YZ
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Int32(this.y, this.z);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.y = value.x;
                this.z = value.y;
            }
        }

        public int this[int index]
        {
            readonly get
            {
                // A one-element span over this value is cast to a span of three ints, so index 0,
                // 1 and 2 read x, y and z; any other index makes the span throw
                // IndexOutOfRangeException.
                ReadOnlySpan<int> self = MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Vector3Int32, int>();
                return self[index];
            }

            set
            {
                // Unsafe.AsRef turns the readonly reference into a writable one, so the assignment
                // writes straight into this instance's field selected by index.
                Span<int> self = MemoryMarshal.CreateSpan(ref Unsafe.AsRef(in this), 1).Cast<Vector3Int32, int>();
                self[index] = value;
            }
        }

        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // True only when all three components are exactly 0, which is the same test as
                // comparing with Zero.
                return this.x == 0 && this.y == 0 && this.z == 0;
            }
        }

        public readonly long LengthSquared
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Each component is widened to long before squaring, so a square such as 50000 *
                // 50000 = 2,500,000,000 is kept exact even though it exceeds the int range; (3, 4,
                // 12) gives 9 + 16 + 144 = 169.
                return (x * (long)this.x) + (y * (long)this.y) + (z * (long)this.z);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int32(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Copies one value into all three components, so new Vector3Int32(4) equals (4, 4, 4).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int32(int xyz)
            : this(xyz, xyz, xyz)
        {
        }

        /// <summary>
        /// Puts the scalar in x and the two-component vector's x and y into y and z.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int32(int x, Vector2Int32 yz)
            : this(x, yz.x, yz.y)
        {
        }

        /// <summary>
        /// Puts the two-component vector into x and y and the scalar into z.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Int32(Vector2Int32 xy, int z)
            : this(xy.x, xy.y, z)
        {
        }

        /// <summary>
        /// Satisfies the static Create member that IVector3 requires, so generic code constrained
        /// on that interface can build instances from three ints.
        /// </summary>
        static Vector3Int32 IVector3<Vector3Int32, int>.Create(int x, int y, int z) => new(x, y, z);

#pragma warning restore CS0661 // "Type" defines operator == or operator != but does not override Object.GetHashCode()
#pragma warning restore CS0660 // "Type" defines operator == or operator != but does not override Object.Equals(object o)

        #region Equals
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Vector3Int32 other)
        {
            // Forwards to the == operator, so the strongly typed comparison and the operator
            // always agree.
            return this == other;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<Vector3Int32, object>(this, obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Vector3Int32 lhs, Vector3Int32 rhs)
        {
            // All three components must match exactly for the vectors to be equal; no tolerance or
            // magnitude comparison is involved.
            return (lhs.x == rhs.x) && (lhs.y == rhs.y) && (lhs.z == rhs.z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Vector3Int32 lhs, Vector3Int32 rhs)
        {
            return !(lhs == rhs);
        }
        #endregion

        #region GetHashCode
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Combines the three component hashes, so vectors that compare equal under == always
            // produce the same hash code.
            return HashCodeUtil.CombineHashCodes(this.x.GetHashCode(), this.y.GetHashCode(), this.z.GetHashCode());
        }
        #endregion

        #region Parse/TryParse

        /// <summary>
        /// Parsing and formatting are forwarded to the shared Vector3Impl helper, so the text
        /// format is defined there and not in this struct.
        /// </summary>
        public static Vector3Int32 Parse(string source)
            => Vector3Impl<Vector3Int32, int>.Parse(source);

        public static Vector3Int32 Parse(string source, IFormatProvider provider)
            => Vector3Impl<Vector3Int32, int>.Parse(source, provider);

        /// <summary>
        /// Returns false instead of throwing when the text cannot be parsed, and result is then not
        /// meaningful.
        /// </summary>
        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector3Int32 result)
            => Vector3Impl<Vector3Int32, int>.TryParse(s, out result);

        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector3Int32 result)
            => Vector3Impl<Vector3Int32, int>.TryParse(s, provider, out result);

        #endregion

        #region ToString

        /// <summary>
        /// Goes through the same helper as Parse, which keeps the text produced here in step with
        /// the text Parse reads.
        /// </summary>
        public override readonly string ToString()
            => Vector3Impl<Vector3Int32, int>.ToString(in this);

        public readonly string ToString(IFormatProvider provider)
            => Vector3Impl<Vector3Int32, int>.ToString(in this, provider);

        public readonly string ToString(string format, IFormatProvider provider)
            => Vector3Impl<Vector3Int32, int>.ToString(in this, format, provider);

        #endregion
    }
}
