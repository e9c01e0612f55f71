/*
 * Four-component 64-bit integer vector whose x, y, z, w fields line up with the lanes of
 * Vector256<long>, so the two convert by reinterpreting bits with no per-lane copying. Static
 * helpers turn double and float vectors into integer vectors by ceiling, floor, rounding or
 * truncation, and the operators do componentwise arithmetic and exact equality. Swizzle properties
 * read and write two- or three-component subsets, and the indexer reaches the same four fields
 * through a span of longs. Parsing and formatting are handed to the generic Vector4Impl, and the
 * explicit IVector4 Create lets generic code constrained on that interface build instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Rendering
{
    [Serializable]
    [global::System.ComponentModel.TypeConverter(typeof(PaintDotNet.Markup.ParsableTypeConverter<Vector4Int64>))]
    [global::System.Windows.Markup.ValueSerializer(typeof(PaintDotNet.Markup.ParsableValueSerializer<Vector4Int64>))]
    [global::System.Diagnostics.DebuggerDisplay("x={x}, y={y}, z={z}, w={w}")]
    public struct Vector4Int64
        : IEquatable<Vector4Int64>,
          IFormattable,
          IParsable<Vector4Int64>,
          IVector4<Vector4Int64, long>
    {
        /// <summary>
        /// Declared in x, y, z, w order. Under the struct's default sequential layout this order
        /// fixes lanes 0 to 3 for the Vector256 casts and indexes 0 to 3 for the indexer, so
        /// reordering these fields changes both.
        /// </summary>
        internal long x;
        internal long y;
        internal long z;
        internal long w;

        /// <summary>
        /// Boxed once when the type initializes. BoxedZero hands back this same object on each call
        /// instead of boxing a new zero.
        /// </summary>
        private static readonly object boxedZero = default(Vector4Int64);

        public static object BoxedZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return boxedZero;
            }
        }

        public static Vector4Int64 Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return default;
            }
        }

        public static Vector4Int64 One
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new Vector4Int64(1, 1, 1, 1);
            }
        }

        /// <summary>
        /// Both types hold exactly four longs, 32 bytes in all, so BitCast maps lane 0 to x through
        /// lane 3 to w without converting any value. The reverse cast below uses the same mapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Vector4Int64(Vector256<long> value)
        {
            return Unsafe.BitCast<Vector256<long>, Vector4Int64>(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Vector256<long>(Vector4Int64 value)
        {
            return Unsafe.BitCast<Vector4Int64, Vector256<long>>(value);
        }

        /// <summary>
        /// Each component is rounded up first and only then cast to long, so no fraction reaches
        /// the cast. For example, (1.2, -1.2, 3, -0.5) gives (2, -1, 3, 0).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Ceiling(in Vector4Double vec)
        {
            return new Vector4Int64(
                (long)Math.Ceiling(vec.x),
                (long)Math.Ceiling(vec.y),
                (long)Math.Ceiling(vec.z),
                (long)Math.Ceiling(vec.w));
        }

        /// <summary>
        /// Rounds toward negative infinity. For example, -1.5 becomes -2, whereas Truncate gives -1
        /// for the same input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Floor(in Vector4Double vec)
        {
            return new Vector4Int64(
                (long)Math.Floor(vec.x),
                (long)Math.Floor(vec.y),
                (long)Math.Floor(vec.z),
                (long)Math.Floor(vec.w));
        }

        /// <summary>
        /// The default is AwayFromZero, not the to-even rule that Math.Round uses on its own. So
        /// 2.5 gives 3 and -2.5 gives -3, while passing MidpointRounding.ToEven would give 2 and
        /// -2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Round(in Vector4Double vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return new Vector4Int64(
                (long)Math.Round(vec.x, mode),
                (long)Math.Round(vec.y, mode),
                (long)Math.Round(vec.z, mode),
                (long)Math.Round(vec.w, mode));
        }

        /// <summary>
        /// Drops the fraction toward zero, so 1.9 gives 1 and -1.9 gives -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Truncate(in Vector4Double vec)
        {
            return new Vector4Int64(
                (long)Math.Truncate(vec.x),
                (long)Math.Truncate(vec.y),
                (long)Math.Truncate(vec.z),
                (long)Math.Truncate(vec.w));
        }

        /// <summary>
        /// The float overloads mirror the double ones using MathF. A float carries 24 significant
        /// bits, so any component of magnitude 16,777,216 or more is already a whole number and
        /// passes through the rounding unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Ceiling(Vector4Float vec)
        {
            return new Vector4Int64(
                (long)MathF.Ceiling(vec.x),
                (long)MathF.Ceiling(vec.y),
                (long)MathF.Ceiling(vec.z),
                (long)MathF.Ceiling(vec.w));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Floor(Vector4Float vec)
        {
            return new Vector4Int64(
                (long)MathF.Floor(vec.x),
                (long)MathF.Floor(vec.y),
                (long)MathF.Floor(vec.z),
                (long)MathF.Floor(vec.w));
        }

        /// <summary>
        /// The same AwayFromZero default as the double overload applies here. For example, 0.5f
        /// gives 1 and -0.5f gives -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Round(Vector4Float vec, MidpointRounding mode = MidpointRounding.AwayFromZero)
        {
            return new Vector4Int64(
                (long)MathF.Round(vec.x, mode),
                (long)MathF.Round(vec.y, mode),
                (long)MathF.Round(vec.z, mode),
                (long)MathF.Round(vec.w, mode));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Truncate(Vector4Float vec)
        {
            return new Vector4Int64(
                (long)MathF.Truncate(vec.x),
                (long)MathF.Truncate(vec.y),
                (long)MathF.Truncate(vec.z),
                (long)MathF.Truncate(vec.w));
        }

        /// <summary>
        /// Adds component by component; x only ever meets x, and likewise for y, z and w.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator +(Vector4Int64 vector1, Vector4Int64 vector2)
        {
            return new Vector4Int64(
                vector1.x + vector2.x,
                vector1.y + vector2.y,
                vector1.z + vector2.z,
                vector1.w + vector2.w);
        }

        /// <summary>
        /// Integer division per component truncates toward zero. For example, (7, -7, 8, 9) / (2,
        /// 2, 3, 4) gives (3, -3, 2, 2). Any zero component in vector2 throws
        /// DivideByZeroException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator /(Vector4Int64 vector1, Vector4Int64 vector2)
        {
            return new Vector4Int64(
                vector1.x / vector2.x,
                vector1.y / vector2.y,
                vector1.z / vector2.z,
                vector1.w / vector2.w);
        }

        /// <summary>
        /// Divides every component by one scalar with the same truncation, so (7, -7, 1, 0) / 2
        /// gives (3, -3, 0, 0). A scalar of zero throws DivideByZeroException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator /(Vector4Int64 vector1, long scalar)
        {
            return new Vector4Int64(
                vector1.x / scalar,
                vector1.y / scalar,
                vector1.z / scalar,
                vector1.w / scalar);
        }

        /// <summary>
        /// Componentwise product, not a dot product. For example, (1, 2, 3, 4) * (5, 6, 7, 8) gives
        /// (5, 12, 21, 32).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator *(Vector4Int64 vector1, Vector4Int64 vector2)
        {
            return new Vector4Int64(
                vector1.x * vector2.x,
                vector1.y * vector2.y,
                vector1.z * vector2.z,
                vector1.w * vector2.w);
        }

        /// <summary>
        /// The scalar-first form lets both 2 * v and v * 2 compile, and both give the same result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator *(long scalar, Vector4Int64 vector)
        {
            return new Vector4Int64(
                vector.x * scalar,
                vector.y * scalar,
                vector.z * scalar,
                vector.w * scalar);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator *(Vector4Int64 vector, long scalar)
        {
            return new Vector4Int64(
                vector.x * scalar,
                vector.y * scalar,
                vector.z * scalar,
                vector.w * scalar);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator -(Vector4Int64 vector1, Vector4Int64 vector2)
        {
            return new Vector4Int64(
                vector1.x - vector2.x,
                vector1.y - vector2.y,
                vector1.z - vector2.z,
                vector1.w - vector2.w);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 operator -(Vector4Int64 vector)
        {
            return new Vector4Int64(-vector.x, -vector.y, -vector.z, -vector.w);
        }

        /// <summary>
        /// Math.Abs throws OverflowException for any component equal to long.MinValue, because that
        /// value has no positive long counterpart.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Abs(Vector4Int64 vec)
        {
            return new Vector4Int64(Math.Abs(vec.x), Math.Abs(vec.y), Math.Abs(vec.z), Math.Abs(vec.w));
        }

        /// <summary>
        /// Delegates to unary minus, so both spellings always agree.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4Int64 Negate(Vector4Int64 vec)
        {
            return -vec;
        }

        public long X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return this.x;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value;
            }
        }

        public long Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return this.y;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.y = value;
            }
        }

        public long Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return this.z;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.z = value;
            }
        }

        public long W
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return this.w;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.w = value;
            }
        }

        /// <summary>
        /// The two- and three-component properties copy out on get and write only the named fields
        /// on set. The fields they leave out keep their values.
        /// </summary>
        public Vector2Int64 XY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector2Int64(this.x, this.y);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.y = value.y;
            }
        }

        /// <summary>
        /// The pair's x goes to this.x and its y to this.z. So assigning (5, 7) to XZ sets x = 5
        /// and z = 7 and leaves y and w untouched.
        /// </summary>
        public Vector2Int64 XZ
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector2Int64(this.x, this.z);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.z = value.y;
            }
        }

        public Vector2Int64 XW
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector2Int64(this.x, this.w);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.w = value.y;
            }
        }

        public Vector2Int64 YZ
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector2Int64(this.y, this.z);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.y = value.x;
                this.z = value.y;
            }
        }

        public Vector2Int64 YW
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector2Int64(this.y, this.w);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.y = value.x;
                this.w = value.y;
            }
        }

        public Vector2Int64 ZW
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector2Int64(this.z, this.w);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.z = value.x;
                this.w = value.y;
            }
        }

        public Vector3Int64 XYZ
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector3Int64(this.x, this.y, this.z);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.y = value.y;
                this.z = value.z;
            }
        }

        /// <summary>
        /// Here the Vector3Int64's z lands in w. So XYW = (1, 2, 3) sets x = 1, y = 2 and w = 3 and
        /// keeps the old z.
        /// </summary>
        public Vector3Int64 XYW
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector3Int64(this.x, this.y, this.w);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.y = value.y;
                this.w = value.z;
            }
        }

        public Vector3Int64 XZW
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector3Int64(this.x, this.z, this.w);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.x = value.x;
                this.z = value.y;
                this.w = value.z;
            }
        }

        public Vector3Int64 YZW
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return new Vector3Int64(this.y, this.z, this.w);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.y = value.x;
                this.z = value.y;
                this.w = value.z;
            }
        }

        /// <summary>
        /// Indexes 0 to 3 select x, y, z and w through a one-element span over this struct, recast
        /// as four longs. Any other index throws IndexOutOfRangeException from the span.
        /// </summary>
        public long this[int index]
        {
            readonly get
            {
                ReadOnlySpan<long> components = MemoryMarshal.Cast<Vector4Int64, long>(MemoryMarshal.CreateReadOnlySpan(in this, 1));
                return components[index];
            }

            set
            {
                // The span is built over ref this, so the write lands in this instance's own field
                // rather than in a copy.
                Span<long> components = MemoryMarshal.Cast<Vector4Int64, long>(MemoryMarshal.CreateSpan(ref this, 1));
                components[index] = value;
            }
        }

        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.x == 0 && this.y == 0 && this.z == 0 && this.w == 0;
            }
        }

        /// <summary>
        /// The four squares are added as Int128, so sums beyond long.MaxValue stay representable.
        /// For example, x = 4,000,000,000 with the other components zero gives
        /// 16,000,000,000,000,000,000.
        /// </summary>
        public readonly Int128 LengthSquared
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return Int64Util.BigMul(this.x, this.x)
                    + Int64Util.BigMul(this.y, this.y)
                    + Int64Util.BigMul(this.z, this.z)
                    + Int64Util.BigMul(this.w, this.w);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector4Int64(long x, long y, long z, long w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Broadcasts one value to all four components, so new Vector4Int64(3) equals (3, 3, 3, 3).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector4Int64(long xyzw)
            : this(xyzw, xyzw, xyzw, xyzw)
        {
        }

        /// <summary>
        /// Like the other composite constructors, this fills x, y, z, w from its arguments left to
        /// right. For example, new Vector4Int64(new Vector2Int64(1, 2), 3, 4) and this overload
        /// with (1, 2, new Vector2Int64(3, 4)) both give (1, 2, 3, 4).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector4Int64(long x, long y, Vector2Int64 zw)
            : this(x, y, zw.x, zw.y)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector4Int64(long x, Vector3Int64 yzw)
            : this(x, yzw.x, yzw.y, yzw.z)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector4Int64(Vector2Int64 xy, long z, long w)
            : this(xy.x, xy.y, z, w)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector4Int64(Vector3Int64 xyz, long w)
            : this(xyz.x, xyz.y, xyz.z, w)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector4Int64(Vector2Int64 xy, Vector2Int64 zw)
            : this(xy.x, xy.y, zw.x, zw.y)
        {
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through the IVector4 interface, such as
        /// from generic code, and not as a public member of this struct.
        /// </summary>
        static Vector4Int64 IVector4<Vector4Int64, long>.Create(long x, long y, long z, long w)
        {
            return new Vector4Int64(x, y, z, w);
        }

        /// <summary>
        /// Uses the same exact componentwise test as the == operator.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Vector4Int64 other)
        {
            return this == other;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object obj)
        {
            return EquatableUtil.Equals<Vector4Int64, object>(this, obj);
        }

        /// <summary>
        /// All four components must match exactly. The &amp;&amp; chain stops at the first
        /// mismatch, checking in x, y, z, w order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Vector4Int64 lhs, Vector4Int64 rhs)
        {
            return lhs.x == rhs.x
                && lhs.y == rhs.y
                && lhs.z == rhs.z
                && lhs.w == rhs.w;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Vector4Int64 lhs, Vector4Int64 rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Built from the same four components that == compares, so vectors that compare equal
        /// always produce equal hash codes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.x.GetHashCode(),
                this.y.GetHashCode(),
                this.z.GetHashCode(),
                this.w.GetHashCode());
        }

        /// <summary>
        /// All parsing and formatting defer to Vector4Impl&lt;Vector4Int64, long&gt;, so the text
        /// rules live there and not in this struct.
        /// </summary>
        public static Vector4Int64 Parse(string source)
        {
            return Vector4Impl<Vector4Int64, long>.Parse(source);
        }

        public static Vector4Int64 Parse(string source, IFormatProvider provider)
        {
            return Vector4Impl<Vector4Int64, long>.Parse(source, provider);
        }

        /// <summary>
        /// Reports bad input by returning false instead of throwing. As the MaybeNullWhen(false)
        /// attribute marks, result then carries no parsed value to rely on.
        /// </summary>
        public static bool TryParse([NotNullWhen(true)] string s, [MaybeNullWhen(false)] out Vector4Int64 result)
        {
            return Vector4Impl<Vector4Int64, long>.TryParse(s, out result);
        }

        public static bool TryParse([NotNullWhen(true)] string s, IFormatProvider provider, [MaybeNullWhen(false)] out Vector4Int64 result)
        {
            return Vector4Impl<Vector4Int64, long>.TryParse(s, provider, out result);
        }

        /// <summary>
        /// Uses the same Vector4Impl helper as Parse, so text produced here follows the rules Parse
        /// reads. The provider and format overloads below pass their arguments through unchanged.
        /// </summary>
        public override readonly string ToString()
        {
            return Vector4Impl<Vector4Int64, long>.ToString(in this);
        }

        public readonly string ToString(IFormatProvider provider)
        {
            return Vector4Impl<Vector4Int64, long>.ToString(in this, provider);
        }

        public readonly string ToString(string format, IFormatProvider provider)
        {
            return Vector4Impl<Vector4Int64, long>.ToString(in this, format, provider);
        }
    }
}
