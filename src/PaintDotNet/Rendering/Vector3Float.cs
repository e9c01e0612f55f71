using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// The type converter and value serializer both go through IParsable, so the string form
    /// accepted by Parse and produced by ToString is also what markup and property grids read and
    /// write; changing one side without the other breaks round-tripping.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ParsableTypeConverter<Vector3Float>))]
    [ValueSerializer(typeof(ParsableValueSerializer<Vector3Float>))]
    [DebuggerDisplay("x={" + nameof(x) + "}, y={" + nameof(y) + "}, z={" + nameof(z) + "}")]
    public struct Vector3Float
        : IEquatable<Vector3Float>,
          IFormattable,
          IParsable<Vector3Float>,
          IVector3<Vector3Float, float>
    {
        /// <summary>
        /// The declaration order x, y, z is load-bearing: the bit casts to and from
        /// System.Numerics.Vector3 and the span-based indexer both assume exactly three consecutive
        /// floats in this order, so reordering or adding fields breaks them silently.
        /// </summary>
        internal float x;

        internal float y;

        internal float z;


        /// <summary>
        /// The boxed form of the <see cref="Zero"/>.
        /// </summary>
        /// <remarks>
        /// Use this to avoid additional allocations when converting to a boxed <see cref="Vector3Float"/>.
        /// </remarks>
        public static object BoxedZero
        {
            // Returns the cached box from boxedZero rather than boxing default each time.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => boxedZero;
        }

        /// <summary>
        /// Gets the zero vector, which represents a vector that has all of its components set to zero.
        /// </summary>
        /// <returns>A zero vector.</returns>
        public static Vector3Float Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets the vector (1f, 1f, 1f).
        /// </summary>
        public static Vector3Float One
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new Vector3Float(1.0f, 1.0f, 1.0f);
        }

        /// <summary>
        /// Defines an implicit conversion of a <see cref="Vector3Float"/> to a <see cref="System.Numerics.Vector3"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Vector3(Vector3Float value) => Unsafe.BitCast<Vector3Float, Vector3>(value);

        /// <summary>
        /// Defines an implicit conversion of a <see cref="System.Numerics.Vector3"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Vector3Float(Vector3 value) => Unsafe.BitCast<Vector3, Vector3Float>(value);

        /// <summary>
        /// Defines an explicit conversion of a <see cref="Point3Float"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3Float(Point3Float pt) => new Vector3Float(pt.x, pt.y, pt.z);

        /// <summary>
        /// Defines an explicit conversion of a <see cref="Point3Int64"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3Float(Point3Int64 pt) => new Vector3Float(pt.x, pt.y, pt.z);

        /// <summary>
        /// Defines an explicit conversion of a <see cref="Point3Int32"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3Float(Point3Int32 pt) => new Vector3Float(pt.x, pt.y, pt.z);

        /// <summary>
        /// Defines an explicit conversion of a <see cref="Vector3Double"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Vector3Float(Vector3Double vec) => new Vector3Float((float)vec.x, (float)vec.y, (float)vec.z);

        /// <summary>
        /// Defines an implicit conversion of a <see cref="Vector3Int32"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Vector3Float(Vector3Int32 vec) => new Vector3Float(vec.x, vec.y, vec.z);

        /// <summary>
        /// Defines an implicit conversion of a <see cref="Vector3Int64"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The converted vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Vector3Float(Vector3Int64 vec) => new Vector3Float(vec.x, vec.y, vec.z);

        /// <summary>
        /// Adds a <see cref="Vector3Float"/> to a <see cref="Point3Float"/>.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="point">The point.</param>
        /// <returns>The result of adding the point and the vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator +(Vector3Float vector, Point3Float point) => new Point3Float(point.x + vector.x, point.y + vector.y, point.z + vector.z);

        /// <summary>
        /// Adds a <see cref="Vector3Float"/> to a <see cref="Vector3Float"/>.
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>The result of adding the vectors.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator +(Vector3Float vector1, Vector3Float vector2) => new Vector3Float(vector1.x + vector2.x, vector1.y + vector2.y, vector1.z + vector2.z);

        /// <summary>
        /// Adds a <see cref="Vector3Float"/> to a <see cref="Point3Int32"/>.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="vector">The vector.</param>
        /// <returns>The result of adding the point and the vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point3Float operator +(Point3Int32 point, Vector3Float vector) => new Point3Float(point.x + vector.x, point.y + vector.y, point.z + vector.z);

        /// <summary>
        /// Divides a <see cref="Vector3Float"/> by a scalar value.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="scalar">The scalar value.</param>
        /// <returns>The result of the division.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator /(Vector3Float vector, float scalar) => vector / new Vector3Float(scalar);

        /// <summary>
        /// Divides a <see cref="Vector3Float"/> by a vector value (numerator / denominator).
        /// </summary>
        /// <param name="vectorNumerator">The numerator vector.</param>
        /// <param name="vectorDenominator">The denominator vector.</param>
        /// <returns>The result of the division.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator /(Vector3Float vectorNumerator, Vector3Float vectorDenominator) => new Vector3Float(vectorNumerator.X / vectorDenominator.X, vectorNumerator.Y / vectorDenominator.Y, vectorNumerator.Z / vectorDenominator.Z);

        /// <summary>
        /// Multiplies a <see cref="Vector3Float"/> by a <see cref="Vector3Float"/>.
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>The result of the multiplication.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator *(Vector3Float vector1, Vector3Float vector2) => new Vector3Float(vector1.x * vector2.x, vector1.y * vector2.y, vector1.z * vector2.z);

        /// <summary>
        /// Multiplies a <see cref="Vector3Float"/> by a scalar value.
        /// </summary>
        /// <param name="scalar">The scalar value.</param>
        /// <param name="vector">The vector.</param>
        /// <returns>The result of the multiplication.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator *(float scalar, Vector3Float vector) => new Vector3Float(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        /// <summary>
        /// Multiplies a <see cref="Vector3Float"/> by a scalar value.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="scalar">The scalar value.</param>
        /// <returns>The result of the multiplication.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator *(Vector3Float vector, float scalar) => new Vector3Float(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        /// <summary>
        /// Subtracts two <see cref="Vector3Float"/> values.
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>The result of subtracting <paramref name="vector2"/> from <paramref name="vector1"/>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator -(Vector3Float vector1, Vector3Float vector2) => new Vector3Float(vector1.x - vector2.x, vector1.y - vector2.y, vector1.z - vector2.z);

        /// <summary>
        /// Returns a <see cref="Vector3Float"/> that is the negation of a specified vector.
        /// </summary>
        /// <param name="vector">The vector to negate.</param>
        /// <returns>A <see cref="Vector3Float"/> whose elements are the negation of each of the elements in <paramref name="vector"/>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float operator -(Vector3Float vector) => new Vector3Float(-vector.x, -vector.y, -vector.z);

        /// <summary>
        /// Calculates the absolute value of a vector.
        /// </summary>
        /// <param name="vec">The vector.</param>
        /// <returns>The absolute value of <paramref name="vec"/>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float Abs(Vector3Float vec) => new Vector3Float(Math.Abs(vec.x), Math.Abs(vec.y), Math.Abs(vec.z));

        /// <summary>
        /// Returns the dot product of two vectors (<paramref name="vector1"/> · <paramref name="vector2"/>).
        /// </summary>
        /// <param name="vector1">The first vector.</param>
        /// <param name="vector2">The second vector.</param>
        /// <returns>The computed dot product.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Dot(Vector3Float vector1, Vector3Float vector2) => vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;

        /// <summary>
        /// Returns a vector that is the negation of the specified vector.
        /// </summary>
        /// <param name="vec">The vector to negate the elements in.</param>
        /// <returns>The negated vector.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float Negate(Vector3Float vec) => -vec;

        /// <summary>
        /// Returns a specified vector with the magnitude (length) of one.
        /// </summary>
        /// <param name="vec">The vector.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Float Normalize(Vector3Float vec) => vec / vec.Length;

        /// <summary>
        /// Gets the X component of the vector.
        /// </summary>
        /// <value>The X component of the vector.</value>
        public float X
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => x;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => x = value;
        }

        /// <summary>
        /// Gets the Y component of the vector.
        /// </summary>
        /// <value>The Y component of the vector.</value>
        public float Y
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => y = value;
        }

        /// <summary>
        /// Gets the Z component of the vector.
        /// </summary>
        /// <value>The Z component of the vector.</value>
        public float Z
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => z;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => z = value;
        }

        /// <summary>
        /// Gets or sets the X and Y components of the vector.
        /// </summary>
        /// <value>The X and Y components of the vector.</value>
        public Vector2Float XY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Float(x, y);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // Only x and y are written; z keeps its current value.
                x = value.x;
                y = value.y;
            }
        }

        /// <summary>
        /// Gets or sets the X and Z components of the vector.
        /// </summary>
        /// <value>The X and Z components of the vector.</value>
        public Vector2Float XZ
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Float(x, z);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The second component of the incoming pair goes into z, so XZ = (a, b) sets x = a
                // and z = b and leaves y alone.
                x = value.x;
                z = value.y;
            }
        }

        /// <summary>
        /// Gets or sets the Y and Z components of the vector.
        /// </summary>
        /// <value>The Y and Z components of the vector.</value>
        public Vector2Float YZ
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get => new Vector2Float(y, z);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The pair maps onto y and z in order; x is left untouched.
                y = value.x;
                z = value.y;
            }
        }

        /// <summary>
        /// Gets a component of the vector.
        /// </summary>
        /// <value>The element at <paramref name="index"/>.</value>
        public float this[int index]
        {
            // The indexer reinterprets this struct as a span of three floats, so it relies on x, y
            // and z being laid out in that order with no padding; 0 maps to X, 1 to Y, 2 to Z, and
            // any other index throws IndexOutOfRangeException from the span rather than an
            // argument exception.
            readonly get => MemoryMarshal.CreateReadOnlySpan(ref Unsafe.AsRef(in this), 1).Cast<Vector3Float, float>()[index];
            // Writing through the span changes this instance in place, so on a copy (for example a
            // value read from a readonly field or a property) the assignment lands on the copy and
            // the original stays unchanged.
            set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Vector3Float, float>()[index] = value;
        }

        /// <summary>
        /// Gets a value that indicates whether no vector component is NaN, positive infinity or negative infinity.
        /// </summary>
        public readonly bool IsFinite
        {
            // A single NaN or infinite component is enough to make this false.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => float.IsFinite(x) && float.IsFinite(y) && float.IsFinite(z);
        }

        /// <summary>
        /// Gets the value that represents whether all vector components are positive or negative integers.
        /// </summary>
        public readonly bool IsInteger
        {
            // float.IsInteger is false for NaN and infinities, so this also implies IsFinite; (2,
            // -3, 0) is integral, (2, 0.5, 0) is not.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => float.IsInteger(x) && float.IsInteger(y) && float.IsInteger(z);
        }

        /// <summary>
        /// Gets a value that indicates whether all vector components are zero.
        /// </summary>
        public readonly bool IsZero
        {
            // Uses == rather than Equals, so a vector with negative zero components counts as
            // zero, and any NaN component makes this false.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x == 0.0f && y == 0.0f && z == 0.0f;
        }

        /// <summary>
        /// Gets the length (magnitude) of the vector.
        /// </summary>
        public readonly float Length
        {
            // Squares are summed in float, so components above roughly 1.8e19 overflow to infinity
            // even when the true length would fit; (3, 4, 12) gives sqrt(9 + 16 + 144) = 13.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => MathF.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>
        /// Gets the squared length (magnitude) of the vector.
        /// </summary>
        public readonly float LengthSquared
        {
            // Skips the square root, which makes it the cheaper choice for comparing lengths; (1,
            // 2, 2) gives 9.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => x * x + y * y + z * z;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3Float"/> structure.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Float(float x, float y, float z)
        {
            // Fields are assigned directly so the constructor stays trivially inlinable and every
            // field is definitely assigned before use.
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3Float"/> structure using the same value for all components.
        /// </summary>
        /// <param name="xyz">x, y, and z.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Float(float xyz) : this(xyz, xyz, xyz)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3Float"/> structure.
        /// </summary>
        /// <param name="x">The X component of the vector.</param>
        /// <param name="yz">The Y and Z components of the vector.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Float(float x, Vector2Float yz) : this(x, yz.x, yz.y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3Float"/> structure.
        /// </summary>
        /// <param name="xy">The X and Y components of the vector.</param>
        /// <param name="z">The Z component of the vector.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Vector3Float(Vector2Float xy, float z) : this(xy.x, xy.y, z)
        {
        }

        /// <summary>
        /// Explicit interface implementation lets the shared generic helper construct this type
        /// through IVector3 without exposing a second public factory next to the constructors.
        /// </summary>
        static Vector3Float IVector3<Vector3Float, float>.Create(float x, float y, float z) => new Vector3Float(x, y, z);

        /// <summary>
        /// Returns a value that indicates whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="other">The vector to compare with this instance.</param>
        /// <returns><c>true</c> if <paramref name="other"/> has the same value as this instance; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(Vector3Float other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        /// <summary>Returns a value that indicates whether this instance is equal to a specified object.</summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns><c>true</c> if <paramref name="obj"/> has the same value as this instance; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Returns a value that indicates whether two <see cref="Vector3Float"/> objects have the same value.
        /// </summary>
        /// <param name="lhs">The first vector to compare.</param>
        /// <param name="rhs">The second vector to compare.</param>
        /// <returns><c>true</c> if <paramref name="lhs"/> has the same value as <paramref name="rhs"/>; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Vector3Float lhs, Vector3Float rhs) => lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z;

        /// <summary>
        /// Returns a value that indicates whether two <see cref="Vector3Float"/> objects have different values.
        /// </summary>
        /// <param name="lhs">The first vector to compare.</param>
        /// <param name="rhs">The second vector to compare.</param>
        /// <returns><c>true</c> if <paramref name="lhs"/> and <paramref name="rhs"/> are not equal; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Vector3Float lhs, Vector3Float rhs) => !(lhs == rhs);

        /// <summary>
        /// Returns the hash code for this <see cref="Vector3Float"/>.
        /// </summary>
        /// <returns>The hash code.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(x.GetHashCode(), y.GetHashCode(), z.GetHashCode());

        /// <summary>
        /// Converts a string to its <see cref="Vector3Float"/> equivalent.
        /// </summary>
        /// <param name="source">The string to parse.</param>
        /// <returns>The parsed vector.</returns>
        public static Vector3Float Parse(string source) => Vector3Impl<Vector3Float, float>.Parse(source);

        /// <summary>
        /// Converts a string to its <see cref="Vector3Float"/> equivalent using culture-specific format information.
        /// </summary>
        /// <param name="source">The string to parse.</param>
        /// <param name="provider">The format provider.</param>
        /// <returns>The parsed vector.</returns>
        public static Vector3Float Parse(string source, IFormatProvider? provider) => Vector3Impl<Vector3Float, float>.Parse(source, provider);

        /// <summary>
        /// Tries to convert a string to its <see cref="Vector3Float"/> equivalent.
        /// </summary>
        /// <param name="s">The string to parse.</param>
        /// <param name="result">The parsed vector, if successful.</param>
        /// <returns><c>true</c> if the conversion succeeded; otherwise, <c>false</c>.</returns>
        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Vector3Float result) => Vector3Impl<Vector3Float, float>.TryParse(s, out result);

        /// <summary>
        /// Tries to convert a string to its <see cref="Vector3Float"/> equivalent using culture-specific format information.
        /// </summary>
        /// <param name="s">The string to parse.</param>
        /// <param name="provider">The format provider.</param>
        /// <param name="result">The parsed vector, if successful.</param>
        /// <returns><c>true</c> if the conversion succeeded; otherwise, <c>false</c>.</returns>
        public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Vector3Float result) => Vector3Impl<Vector3Float, float>.TryParse(s, provider, out result);

        /// <summary>
        /// Converts this vector to its string representation.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override readonly string ToString() => Vector3Impl<Vector3Float, float>.ToString(in this);

        /// <summary>
        /// Converts this vector to its string representation using culture-specific format information.
        /// </summary>
        /// <param name="provider">The format provider.</param>
        /// <returns>The string representation.</returns>
        public readonly string ToString(IFormatProvider? provider) => Vector3Impl<Vector3Float, float>.ToString(in this, provider);

        /// <summary>
        /// Converts this vector to its string representation using the specified format and culture-specific format information.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="provider">The format provider.</param>
        /// <returns>The string representation.</returns>
        public readonly string ToString(string? format, IFormatProvider? provider) => Vector3Impl<Vector3Float, float>.ToString(in this, format, provider);

        /// <summary>
        /// Boxed once at type initialization so BoxedZero hands out the same object every time
        /// instead of allocating a new box per call; callers must not mutate it through unboxing
        /// tricks, since every user shares it.
        /// </summary>
        private static readonly object boxedZero = default(Vector3Float);
    }
}
