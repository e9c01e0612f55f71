using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// Represents a 4x4 matrix with 32-bit floating point coordinates and
/// dimensions.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Matrix4x4Float>))]
[ValueSerializer(typeof(ParsableValueSerializer<Matrix4x4Float>))]
[DebuggerDisplay("{" + nameof(m11) + "},{" + nameof(m12) + "},{" + nameof(m13) + "},{" + nameof(m14) + "}" +
    ", {" + nameof(m21) + "},{" + nameof(m22) + "},{" + nameof(m23) + "},{" + nameof(m24) + "}" +
    ", {" + nameof(m31) + "},{" + nameof(m32) + "},{" + nameof(m33) + "},{" + nameof(m34) + "}" +
    ", {" + nameof(m41) + "},{" + nameof(m42) + "},{" + nameof(m43) + "},{" + nameof(m44) + "}")]
public partial struct Matrix4x4Float
    : IMatrix4x4<float>,
      IMatrix<float>,
      IEquatable<Matrix4x4Float>,
      IFormattable,
      IParsable<Matrix4x4Float>
{
    /// <summary>
    /// Fields are declared row by row, m11 through m44, so the struct is sixteen contiguous floats
    /// in row-major order. The indexer and the bit casts to and from Matrix4x4 depend on this order
    /// and count, so do not reorder, add or remove fields.
    /// </summary>
    internal float m11;

    internal float m12;

    internal float m13;

    internal float m14;

    internal float m21;

    internal float m22;

    internal float m23;

    internal float m24;

    internal float m31;

    internal float m32;

    internal float m33;

    internal float m34;

    internal float m41;

    internal float m42;

    internal float m43;

    internal float m44;

    public static object BoxedIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedIdentity;
    }

    /// <summary>
    /// This is boxed once when the type initializes, so callers needing the identity as an object
    /// share one box instead of allocating a new one each time.
    /// </summary>
    private static readonly object boxedIdentity = Identity;

    /// <summary>
    /// Gets the identity matrix.
    /// </summary>
    /// <remarks>
    /// <para>The identity matrix and all of its subsequent products are
    /// defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   1 0 0 0
    ///   0 1 0 0
    ///   0 0 1 0
    ///   0 0 0 1]]>
    /// </code></para>
    /// </remarks>
    public static Matrix4x4Float Identity
    {
        // A new value is built on every read, so changing the result never affects later reads.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4FloatMath.Instance.CreateIdentity();
    }

    /// <summary>
    /// Gets a Matrix4x4Float whose components are all initialized to
    /// <see cref="float.NaN" />.
    /// </summary>
    public static Matrix4x4Float NaN
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4FloatMath.Instance.Create(
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN,
            float.NaN);
    }

    /// <summary>
    /// The first value of the first row in the matrix.
    /// </summary>
    public float M11
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m11;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m11 = value;
    }

    /// <summary>
    /// The second value of the first row in the matrix.
    /// </summary>
    public float M12
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m12;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m12 = value;
    }

    /// <summary>
    /// The third value of the first row in the matrix.
    /// </summary>
    public float M13
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m13;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m13 = value;
    }

    /// <summary>
    /// The fourth value of the first row in the matrix.
    /// </summary>
    public float M14
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m14;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m14 = value;
    }

    /// <summary>
    /// The first value of the second row in the matrix.
    /// </summary>
    public float M21
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m21;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m21 = value;
    }

    /// <summary>
    /// The second value of the second row in the matrix.
    /// </summary>
    public float M22
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m22;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m22 = value;
    }

    /// <summary>
    /// The third value of the second row in the matrix.
    /// </summary>
    public float M23
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m23;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m23 = value;
    }

    /// <summary>
    /// The fourth value of the second row in the matrix.
    /// </summary>
    public float M24
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m24;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m24 = value;
    }

    /// <summary>
    /// The first value of the third row in the matrix.
    /// </summary>
    public float M31
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m31;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m31 = value;
    }

    /// <summary>
    /// The second value of the third row in the matrix.
    /// </summary>
    public float M32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m32;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m32 = value;
    }

    /// <summary>
    /// The third value of the third row in the matrix.
    /// </summary>
    public float M33
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m33;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m33 = value;
    }

    /// <summary>
    /// The fourth value of the third row in the matrix.
    /// </summary>
    public float M34
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m34;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m34 = value;
    }

    /// <summary>
    /// The first value of the fourth row in the matrix.
    /// </summary>
    public float M41
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m41;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m41 = value;
    }

    /// <summary>
    /// The second value of the fourth row in the matrix.
    /// </summary>
    public float M42
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m42;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m42 = value;
    }

    /// <summary>
    /// The third value of the fourth row in the matrix.
    /// </summary>
    public float M43
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m43;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m43 = value;
    }

    /// <summary>
    /// The fourth value of the fourth row in the matrix.
    /// </summary>
    public float M44
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m44;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m44 = value;
    }

    /// <summary>
    /// The row and column are zero-based, and the flat index is row * 4 + column. For example, [2,
    /// 3] reads element 11, which is m34.
    /// </summary>
    public float this[int row, int column]
    {
        // Only the flat index is bounds-checked, by the span, not row and column on their own. So
        // [0, 5] reads m22, and only indexes outside 0..15 throw.
        readonly get
        {
            return MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Matrix4x4Float, float>()[row * 4 + column];
        }

        // This writes through a span over this struct's own storage, so it changes the instance in
        // place.
        set
        {
            MemoryMarshal.CreateSpan(ref this, 1).Cast<Matrix4x4Float, float>()[row * 4 + column] = value;
        }
    }

    public readonly bool IsFinite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4FloatMath.Instance.IsFinite(in this);
    }

    public readonly bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4FloatMath.Instance.IsIdentity(in this);
    }

    public readonly bool HasInverse
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4FloatMath.Instance.HasInverse(in this);
    }

    /// <summary>
    /// Gets the inverse of this matrix.
    /// </summary>
    /// <remarks>
    /// For a matrix to be invertible, its determinant must not be zero.
    /// </remarks>
    /// <exception cref="InvalidOperationException">The matrix is not invertible.</exception>
    public readonly Matrix4x4Float Inverse
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4FloatMath.Instance.GetInverse(in this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Matrix4x4Float" /> struct.
    /// </summary>
    /// <param name="m11">The value to assign at row 1 column 1 of the matrix.</param>
    /// <param name="m12">The value to assign at row 1 column 2 of the matrix.</param>
    /// <param name="m13">The value to assign at row 1 column 3 of the matrix.</param>
    /// <param name="m14">The value to assign at row 1 column 4 of the matrix.</param>
    /// <param name="m21">The value to assign at row 2 column 1 of the matrix.</param>
    /// <param name="m22">The value to assign at row 2 column 2 of the matrix.</param>
    /// <param name="m23">The value to assign at row 2 column 3 of the matrix.</param>
    /// <param name="m24">The value to assign at row 2 column 4 of the matrix.</param>
    /// <param name="m31">The value to assign at row 3 column 1 of the matrix.</param>
    /// <param name="m32">The value to assign at row 3 column 2 of the matrix.</param>
    /// <param name="m33">The value to assign at row 3 column 3 of the matrix.</param>
    /// <param name="m34">The value to assign at row 3 column 4 of the matrix.</param>
    /// <param name="m41">The value to assign at row 4 column 1 of the matrix.</param>
    /// <param name="m42">The value to assign at row 4 column 2 of the matrix.</param>
    /// <param name="m43">The value to assign at row 4 column 3 of the matrix.</param>
    /// <param name="m44">The value to assign at row 4 column 4 of the matrix.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix4x4Float(
        float m11,
        float m12,
        float m13,
        float m14,

        float m21,
        float m22,
        float m23,
        float m24,

        float m31,
        float m32,
        float m33,
        float m34,

        float m41,
        float m42,
        float m43,
        float m44)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m13 = m13;
        this.m14 = m14;

        this.m21 = m21;
        this.m22 = m22;
        this.m23 = m23;
        this.m24 = m24;

        this.m31 = m31;
        this.m32 = m32;
        this.m33 = m33;
        this.m34 = m34;

        this.m41 = m41;
        this.m42 = m42;
        this.m43 = m43;
        this.m44 = m44;
    }

    /// <summary>
    /// Determines whether the specified <see cref="Matrix4x4Float" /> value is
    /// equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="Matrix4x4Float" />
    /// to compare with this instance.</param>
    /// <returns><c>true</c> if the parameter is equal; otherwise, <c>false</c>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Matrix4x4Float other) => Equals(in other);

    /// <summary>
    /// Determines whether the specified <see cref="Matrix4x4Float" /> value is
    /// equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="Matrix4x4Float" />
    /// to compare with this instance.</param>
    /// <returns><c>true</c> if the parameter is equal; otherwise, <c>false</c>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in Matrix4x4Float other)
    {
        // The comparison uses float.Equals on each element. NaN therefore equals NaN, so
        // Matrix4x4Float.NaN equals itself, which keeps Equals consistent with GetHashCode.
        return Matrix4x4FloatMath.Instance.EqualsByRef(in this, in other);
    }

    /// <summary>
    /// Determines whether the specified <see cref="Object" /> value is a
    /// <see cref="Matrix4x4Float" /> with equivalent value to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="Object" /> instance to compare to this
    /// instance.</param>
    /// <returns><c>true</c> if the value of <b>obj</b> is a <see cref="Matrix4x4Float" />
    /// with equivalent value to this instance; otherwise, <c>false</c>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Gets a value indicating whether two instances of <see cref="Matrix4x4Float" />
    /// are equal to each other.
    /// </summary>
    /// <param name="a">The <see cref="Matrix4x4Float" /> on the left side of the operand.</param>
    /// <param name="b">The <see cref="Matrix4x4Float" /> on the right side of the operand.</param>
    /// <returns><c>true</c> if the value of <b>a</b> equals the value of <b>b</b>; otherwise, <c>false</c>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in Matrix4x4Float a, in Matrix4x4Float b)
    {
        return Matrix4x4FloatMath.Instance.OperatorEqualityByRef(in a, in b);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing
    /// algorithms and data structures like a hash table. </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => Matrix4x4FloatMath.Instance.GetHashCodeByRef(in this);

    /// <summary>
    /// This is a reinterpretation of the bits, not an element-by-element copy. It is valid only
    /// because Matrix4x4 is also sixteen floats, M11 through M44, in the same row-major order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix4x4(in Matrix4x4Float matrix)
    {
        return Unsafe.BitCast<Matrix4x4Float, Matrix4x4>(matrix);
    }

    /// <summary>
    /// Like the conversion above, this relies on both types having identical size and field order.
    /// Unsafe.BitCast throws if the sizes ever differ.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix4x4Float(in Matrix4x4 matrix)
    {
        return Unsafe.BitCast<Matrix4x4, Matrix4x4Float>(matrix);
    }

    /// <summary>
    /// This is explicit because each double is rounded to float. Magnitudes beyond the float range
    /// become infinities, and small values can lose precision or become zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Matrix4x4Float(in Matrix4x4Double matrix)
    {
        return new Matrix4x4Float(
            (float)matrix.M11, (float)matrix.M12, (float)matrix.M13, (float)matrix.M14,
            (float)matrix.M21, (float)matrix.M22, (float)matrix.M23, (float)matrix.M24,
            (float)matrix.M31, (float)matrix.M32, (float)matrix.M33, (float)matrix.M34,
            (float)matrix.M41, (float)matrix.M42, (float)matrix.M43, (float)matrix.M44);
    }

    /// <summary>
    /// This embeds a 2D affine matrix by keeping its 2x2 part in the upper-left and putting the
    /// offsets in row 4, columns 1 and 2. Z passes through unchanged. For example, offsets (5, 7)
    /// become M41 = 5 and M42 = 7, with M33 = M44 = 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Matrix4x4Float(in Matrix3x2Float matrix)
    {
        return new Matrix4x4Float(
            matrix.M11,
            matrix.M12,
            0,
            0,
            matrix.M21,
            matrix.M22,
            0,
            0,
            0,
            0,
            1,
            0,
            matrix.OffsetX,
            matrix.OffsetY,
            0,
            1);
    }

    /// <summary>
    /// The operator only forwards to Multiply, so both always give the same product. The order of a
    /// and b matters.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float operator *(in Matrix4x4Float a, in Matrix4x4Float b)
    {
        return Multiply(a, b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float Multiply(in Matrix4x4Float a, in Matrix4x4Float b)
    {
        return Matrix4x4FloatMath.Instance.Transform(in a, in b);
    }

    #region Static factory methods

    #region Transformations 3D

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a perspective
    /// transformation along the Z-axis.
    /// </summary>
    /// <param name="depth">The depth value to apply to the Z-axis.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   1 0 0 0
    ///   0 1 0 0
    ///   0 0 1 (depth == 0 ? 0 : -1 / depth)
    ///   0 0 0 1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float Perspective(float depth)
    {
        return Matrix4x4FloatMath.Instance.CreatePerspective(depth);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a X-axis rotation.
    /// </summary>
    /// <param name="angleX">The counterclockwise angle to rotate by, in degrees.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   1   0      0      0
    ///   0  cos(x) sin(x)  0
    ///   0 -sin(x) cos(x)  0
    ///   0   0      0      1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationX(float angleX)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationX(angleX);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a X-axis rotation.
    /// </summary>
    /// <param name="radX">The counterclockwise angle to rotate by, in radians.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   1   0      0      0
    ///   0  cos(x) sin(x)  0
    ///   0 -sin(x) cos(x)  0
    ///   0   0      0      1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationXByRadians(float radX)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationXByRadians(radX);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a Y-axis rotation.
    /// </summary>
    /// <param name="angleY">The counterclockwise angle to rotate by, in degrees.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   cos(y) 0 -sin(y)  0
    ///   0      1  0       0
    ///   sin(y) 0  cos(y)  0
    ///   0      0  0       1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationY(float angleY)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationY(angleY);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a Y-axis rotation.
    /// </summary>
    /// <param name="radY">The counterclockwise angle to rotate by, in radians.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   cos(y) 0 -sin(y)  0
    ///   0      1  0       0
    ///   sin(y) 0  cos(y)  0
    ///   0      0  0       1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationYByRadians(float radY)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationYByRadians(radY);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a Z-axis rotation.
    /// </summary>
    /// <param name="angleZ">The counterclockwise angle to rotate by, in degrees.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   cos(z)  sin(z) 0  0
    ///  -sin(z)  cos(z) 0  0
    ///   0       0      1  0
    ///   0       0      0  1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationZ(float angleZ)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationZ(angleZ);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a Z-axis rotation.
    /// </summary>
    /// <param name="radZ">The counterclockwise angle to rotate by, in radians.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    ///   cos(z)  sin(z) 0  0
    ///  -sin(z)  cos(z) 0  0
    ///   0       0      1  0
    ///   0       0      0  1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationZByRadians(float radZ)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationZByRadians(radZ);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a rotation about
    /// an arbitrary axis.
    /// </summary>
    /// <param name="angle">The counterclockwise angle to rotate by, in degrees.</param>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationArbitraryAxis(float axisX, float axisY, float axisZ, float angle)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationArbitraryAxis(axisX, axisY, axisZ, angle);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a rotation about
    /// an arbitrary axis.
    /// </summary>
    /// <param name="radians">The counterclockwise angle to rotate by, in radians.</param>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float RotationArbitraryAxisByRadians(float axisX, float axisY, float axisZ, float radians)
    {
        return Matrix4x4FloatMath.Instance.CreateRotationArbitraryAxisByRadians(axisX, axisY, axisZ, radians);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a scaling transformation.
    /// </summary>
    /// <param name="scaleX">The scale to apply on the X axis.</param>
    /// <param name="scaleY">The scale to apply on the Y axis.</param>
    /// <param name="scaleZ">The scale to apply on the Z axis.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    ///   scaleX 0      0      0
    ///   0      scaleY 0      0
    ///   0      0      scaleZ 0
    ///   0      0      0      1
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float Scaling(float scaleX, float scaleY, float scaleZ)
    {
        return Matrix4x4FloatMath.Instance.CreateScaling(scaleX, scaleY, scaleZ);
    }

    /// <summary>
    /// Creates a <see cref="Matrix4x4Float"/> representing a translation.
    /// </summary>
    /// <param name="dx">Amount to translate the x axis by.</param>
    /// <param name="dy">Amount to translate the y axis by.</param>
    /// <param name="dz">Amount to translate the z axis by.</param>
    /// <remarks>
    /// <para>The matrix created by this method is defined as:</para>
    /// <para><code>
    /// <![CDATA[
    /// 1    0    0    0
    /// 0    1    0    0
    /// 0    0    1    0
    /// dx   dy   dz   1]]>
    /// </code></para>
    /// </remarks>
    /// <returns>A <see cref="Matrix4x4Float"/> built from the specified matrix.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Float Translation(float dx, float dy, float dz)
    {
        return Matrix4x4FloatMath.Instance.CreateTranslation(dx, dy, dz);
    }

    #endregion

    #endregion

    #region Parse

    /// <inheritdoc/>
    public static Matrix4x4Float Parse(string source)
    {
        // With no provider, parsing uses invariant US English formatting, so the text ToString
        // produces parses the same way whatever the current culture.
        return Parse(source, TypeConverterHelper.InvariantEnglishUS);
    }

    /// <inheritdoc/>
    public static Matrix4x4Float Parse(string source, IFormatProvider? provider)
    {
        // This turns a TryParse failure into FormatException. No detail about which token failed
        // is kept.
        if (!TryParse(source, provider, out var result))
        {
            throw new FormatException();
        }

        return result;
    }

    /// <inheritdoc/>
    public static bool TryParse([NotNullWhen(true)] string? source, [MaybeNullWhen(false)] out Matrix4x4Float result)
    {
        return TryParse(source, TypeConverterHelper.InvariantEnglishUS, out result);
    }

    /// <inheritdoc/>
    public static bool TryParse(
        [NotNullWhen(true)] string? source,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out Matrix4x4Float result)
    {
        // Null fails without throwing, to match the TryParse contract.
        if (source is null)
        {
            result = default;
            return false;
        }

        Matrix4x4Float parsedResult;
        var helper = new TokenizerHelper(source, provider);
        string firstToken;

        // Empty input has no first token, so it fails here.
        if (!helper.TryNextTokenRequired(out firstToken))
        {
            result = default;
            return false;
        }
        else if (firstToken == "Identity")
        {
            // The literal word "Identity" is accepted as shorthand for the identity matrix, in
            // place of the sixteen numbers.
            parsedResult = Identity;
        }
        else if (float.TryParse(firstToken, provider, out var m11) &&
            helper.TryParseNextToken<float>(provider, out var m12) &&
            helper.TryParseNextToken<float>(provider, out var m13) &&
            helper.TryParseNextToken<float>(provider, out var m14) &&

            helper.TryParseNextToken<float>(provider, out var m21) &&
            helper.TryParseNextToken<float>(provider, out var m22) &&
            helper.TryParseNextToken<float>(provider, out var m23) &&
            helper.TryParseNextToken<float>(provider, out var m24) &&

            helper.TryParseNextToken<float>(provider, out var m31) &&
            helper.TryParseNextToken<float>(provider, out var m32) &&
            helper.TryParseNextToken<float>(provider, out var m33) &&
            helper.TryParseNextToken<float>(provider, out var m34) &&

            helper.TryParseNextToken<float>(provider, out var m41) &&
            helper.TryParseNextToken<float>(provider, out var m42) &&
            helper.TryParseNextToken<float>(provider, out var m43) &&
            helper.TryParseNextToken<float>(provider, out var m44))
        {
            parsedResult = new Matrix4x4Float(
                m11, m12, m13, m14,
                m21, m22, m23, m24,
                m31, m32, m33, m34,
                m41, m42, m43, m44);
        }
        else
        {
            result = default;
            return false;
        }

        // Input with tokens after the matrix is rejected, so "Identity 1" or seventeen numbers
        // fail instead of silently ignoring the extra text.
        if (helper.TryLastTokenRequired())
        {
            result = parsedResult;
            return true;
        }

        result = default;
        return false;
    }

    #endregion

    #region ToString

    /// <inheritdoc/>
    public override readonly string ToString()
    {
        // With a null format and provider, the formatting defaults are left to TokenizerHelper.
        return ToString(null, null);
    }

    /// <inheritdoc/>
    public readonly string ToString(IFormatProvider? provider)
    {
        return ToString(null, provider);
    }

    /// <inheritdoc/>
    public readonly string ToString(string? format, IFormatProvider? provider)
    {
        // The sixteen values are written in row-major order, which is the order TryParse expects
        // to read them back.
        return TokenizerHelper.ConvertToString(
            format,
            provider,
            this.m11,
            this.m12,
            this.m13,
            this.m14,
            this.m21,
            this.m22,
            this.m23,
            this.m24,
            this.m31,
            this.m32,
            this.m33,
            this.m34,
            this.m41,
            this.m42,
            this.m43,
            this.m44);
    }

    #endregion
}
