/*
 * Supplies the arithmetic behind Matrix4x4Float through one shared instance of a generic readonly
 * struct. That struct works on any matrix type that exposes settable M11..M44 properties over an
 * IEEE floating-point element type. It builds matrices by setting those properties and compares
 * them cell by cell. Its interface members forward to the same-named public methods.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Numerics;

namespace PaintDotNet.Rendering;

partial struct Matrix4x4Float
{
    private static class Matrix4x4FloatMath
    {
        /// <summary>
        /// A default struct value is the instance; the methods here read no instance state, so it
        /// needs no setup.
        /// </summary>
        public static readonly Matrix4x4Math<float, Matrix4x4Float> Instance = default;
    }
}

internal readonly partial struct Matrix4x4Math<T, TMatrix>
    : IMatrix4x4Math<T, TMatrix>,
      IMatrixMath<T, TMatrix>
    where T : struct, IFloatingPointIeee754<T>
    where TMatrix : struct, IMatrix4x4<T>
{
    /// <summary>
    /// Parameters are row-major: m12 is row 1, column 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TMatrix Create(
        T m11,
        T m12,
        T m13,
        T m14,

        T m21,
        T m22,
        T m23,
        T m24,

        T m31,
        T m32,
        T m33,
        T m34,

        T m41,
        T m42,
        T m43,
        T m44)
    {
        // new() starts every cell at zero; the initializer then writes all sixteen.
        return new()
        {
            M11 = m11,
            M12 = m12,
            M13 = m13,
            M14 = m14,
            M21 = m21,
            M22 = m22,
            M23 = m23,
            M24 = m24,
            M31 = m31,
            M32 = m32,
            M33 = m33,
            M34 = m34,
            M41 = m41,
            M42 = m42,
            M43 = m43,
            M44 = m44
        };
    }

    /// <summary>
    /// Starting from identity keeps off-diagonal cells at zero and M44 at one; for example, (2, 3,
    /// 1) gives a diagonal of 2, 3, 1, 1.
    /// </summary>
    public TMatrix CreateScaling(T scaleX, T scaleY, T scaleZ)
    {
        var result = CreateIdentity();
        result.M11 = scaleX;
        result.M22 = scaleY;
        result.M33 = scaleZ;
        return result;
    }

    /// <summary>
    /// Offsets go in the fourth row: with dx = 5, a row vector (x, y, z, 1) multiplied on the left
    /// gives x + 5.
    /// </summary>
    public TMatrix CreateTranslation(T dx, T dy, T dz)
    {
        var result = CreateIdentity();
        result.M41 = dx;
        result.M42 = dy;
        result.M43 = dz;
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TMatrix CreateZero()
    {
        // All zeros, including M44, so this is not the identity.
        return default;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(TMatrix a, TMatrix b)
    {
        return EqualsByRef(in a, in b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool EqualsByRef(in TMatrix a, in TMatrix b)
    {
        // Uses T.Equals rather than ==, so a NaN cell matches a NaN cell here. The comparison
        // stops at the first differing cell, in row-major order.
        return
            a.M11.Equals(b.M11) &&
            a.M12.Equals(b.M12) &&
            a.M13.Equals(b.M13) &&
            a.M14.Equals(b.M14) &&
            a.M21.Equals(b.M21) &&
            a.M22.Equals(b.M22) &&
            a.M23.Equals(b.M23) &&
            a.M24.Equals(b.M24) &&
            a.M31.Equals(b.M31) &&
            a.M32.Equals(b.M32) &&
            a.M33.Equals(b.M33) &&
            a.M34.Equals(b.M34) &&
            a.M41.Equals(b.M41) &&
            a.M42.Equals(b.M42) &&
            a.M43.Equals(b.M43) &&
            a.M44.Equals(b.M44);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCode(TMatrix m)
    {
        return GetHashCodeByRef(in m);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCodeByRef(in TMatrix m)
    {
        // Combines the sixteen cell hashes in row-major order.
        return HashCodeUtil.CombineHashCodes(
            m.M11.GetHashCode(),
            m.M12.GetHashCode(),
            m.M13.GetHashCode(),
            m.M14.GetHashCode(),
            m.M21.GetHashCode(),
            m.M22.GetHashCode(),
            m.M23.GetHashCode(),
            m.M24.GetHashCode(),
            m.M31.GetHashCode(),
            m.M32.GetHashCode(),
            m.M33.GetHashCode(),
            m.M34.GetHashCode(),
            m.M41.GetHashCode(),
            m.M42.GetHashCode(),
            m.M43.GetHashCode(),
            m.M44.GetHashCode());
    }

    /// <summary>
    /// When TryInvert reports no inverse, this calls ExceptionUtil.ThrowInvalidOperationException;
    /// callers that must not fail can test HasInverse first.
    /// </summary>
    public TMatrix GetInverse(in TMatrix matrix)
    {
        if (!TryInvert(in matrix, out var result))
        {
            ExceptionUtil.ThrowInvalidOperationException("This matrix is not invertible");
        }

        return result;
    }

    /// <summary>
    /// These explicit members forward to the public methods, so calls through the interfaces and
    /// direct calls run the same code.
    /// </summary>
    TMatrix IMatrix4x4Math<T, TMatrix>.GetInverse(in TMatrix matrix) => this.GetInverse(in matrix);

    bool IMatrix4x4Math<T, TMatrix>.HasInverse(in TMatrix matrix) => this.HasInverse(in matrix);

    TMatrix IMatrix4x4Math<T, TMatrix>.Transform(in TMatrix a, in TMatrix b) => this.Transform(in a, in b);

    bool IMatrixMath<T, TMatrix>.EqualsByRef(in TMatrix a, in TMatrix b) => this.EqualsByRef(in a, in b);

    bool IMatrixMath<T, TMatrix>.OperatorEqualityByRef(in TMatrix a, in TMatrix b) =>
        this.OperatorEqualityByRef(in a, in b);

    int IMatrixMath<T, TMatrix>.GetHashCodeByRef(in TMatrix x) => this.GetHashCodeByRef(in x);

    bool IMatrixMath<T, TMatrix>.IsFinite(in TMatrix m) => this.IsFinite(in m);

    bool IMatrixMath<T, TMatrix>.IsIdentity(in TMatrix m) => this.IsIdentity(in m);
}
