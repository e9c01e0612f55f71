/*
 * Provides generic operations on a 4x3 matrix of twelve T elements (rows M1x to M4x, three columns
 * each), with element comparisons and finiteness checks delegated to a TRealMath struct. Copy and
 * Create both start from an all-default matrix and then assign every element, and CreateIdentity
 * builds on Create. EqualsByRef compares elements with math.Equals, while OperatorEqualityByRef
 * and IsIdentity use math.OperatorEquality, so the two paths rest on different element
 * comparisons. The static math, zero and one fields exist once per closed generic type and are
 * shared by every call.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

internal readonly struct Matrix4x3Math<T, TRealMath, TMatrix>
    : IMatrix4x3Math<T, TRealMath, TMatrix>
    where T : struct
    where TRealMath : struct, IRealMath<T>
    where TMatrix : struct, IMatrix4x3<T>
{
    /// <summary>
    /// TRealMath is a struct, so new() yields its parameterless instance; one copy exists per
    /// combination of type arguments.
    /// </summary>
    private static readonly TRealMath math = new();

    /// <summary>
    /// Static initializers run in textual order, so math is already set when zero and one read from
    /// it; moving these above math would break that.
    /// </summary>
    private static readonly T zero = math.Zero;

    private static readonly T one = math.One;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Copy(ref TMatrix m, out TMatrix result)
    {
        // The out parameter must be assigned as a whole before its members can be set, and it
        // starts with every element at default(T).
        CreateZero(out result);

        result.M11 = m.M11;
        result.M12 = m.M12;
        result.M13 = m.M13;

        result.M21 = m.M21;
        result.M22 = m.M22;
        result.M23 = m.M23;

        result.M31 = m.M31;
        result.M32 = m.M32;
        result.M33 = m.M33;

        result.M41 = m.M41;
        result.M42 = m.M42;
        result.M43 = m.M43;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Create(T m11, T m12, T m13,
                       T m21, T m22, T m23,
                       T m31, T m32, T m33,
                       T m41, T m42, T m43,
                       out TMatrix result)
    {
        CreateZero(out result);

        result.M11 = m11;
        result.M12 = m12;
        result.M13 = m13;

        result.M21 = m21;
        result.M22 = m22;
        result.M23 = m23;

        result.M31 = m31;
        result.M32 = m32;
        result.M33 = m33;

        result.M41 = m41;
        result.M42 = m42;
        result.M43 = m43;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)] public void CreateIdentity(out TMatrix result)
    {
        // Ones sit on the diagonal of the upper 3x3 block, and the whole fourth row is zero.
        Create(one, zero, zero,
               zero, one, zero,
               zero, zero, one,
               zero, zero, zero,
               out result);
    }

    /// <summary>
    /// default sets all twelve elements to default(T), without going through math.Zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)] public void CreateZero(out TMatrix result) => result = default;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(TMatrix a, TMatrix b)
        => EqualsByRef(ref a, ref b);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool EqualsByRef(ref TMatrix a, ref TMatrix b)
    {
        // The && chain stops at the first element pair that differs, checking row by row from M11
        // to M43.
        if (math.Equals(a.M11, b.M11)
            && math.Equals(a.M12, b.M12)
            && math.Equals(a.M13, b.M13)
            && math.Equals(a.M21, b.M21)
            && math.Equals(a.M22, b.M22)
            && math.Equals(a.M23, b.M23)
            && math.Equals(a.M31, b.M31)
            && math.Equals(a.M32, b.M32)
            && math.Equals(a.M33, b.M33)
            && math.Equals(a.M41, b.M41)
            && math.Equals(a.M42, b.M42)
            && math.Equals(a.M43, b.M43))
        {
            return true;
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool OperatorEqualityByRef(ref TMatrix a, ref TMatrix b)
    {
        if (math.OperatorEquality(a.M11, b.M11)
            && math.OperatorEquality(a.M12, b.M12)
            && math.OperatorEquality(a.M13, b.M13)
            && math.OperatorEquality(a.M21, b.M21)
            && math.OperatorEquality(a.M22, b.M22)
            && math.OperatorEquality(a.M23, b.M23)
            && math.OperatorEquality(a.M31, b.M31)
            && math.OperatorEquality(a.M32, b.M32)
            && math.OperatorEquality(a.M33, b.M33)
            && math.OperatorEquality(a.M41, b.M41)
            && math.OperatorEquality(a.M42, b.M42)
            && math.OperatorEquality(a.M43, b.M43))
        {
            return true;
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCode(TMatrix m)
        => GetHashCodeByRef(ref m);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCodeByRef(ref TMatrix m)
        => HashCodeUtil.CombineHashCodes(m.M11.GetHashCode(), m.M12.GetHashCode(), m.M13.GetHashCode(),
                                         m.M21.GetHashCode(), m.M22.GetHashCode(), m.M23.GetHashCode(),
                                         m.M31.GetHashCode(), m.M32.GetHashCode(), m.M33.GetHashCode(),
                                         m.M41.GetHashCode(), m.M42.GetHashCode(), m.M43.GetHashCode());

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsFinite(ref TMatrix m)
    {
        // Identity is tested first, so an identity matrix returns true before any element reaches
        // math.IsFinite; otherwise all twelve elements must pass.
        return IsIdentity(ref m) ||
               (math.IsFinite(m.M11) && math.IsFinite(m.M12) && math.IsFinite(m.M13) &&
                math.IsFinite(m.M21) && math.IsFinite(m.M22) && math.IsFinite(m.M23) &&
                math.IsFinite(m.M31) && math.IsFinite(m.M32) && math.IsFinite(m.M33) &&
                math.IsFinite(m.M41) && math.IsFinite(m.M42) && math.IsFinite(m.M43));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsIdentity(ref TMatrix m)
    {
        // Each element is compared exactly against the cached one or zero, so a matrix equal to
        // identity except M41 = 2 returns false.
        if (math.OperatorEquality(m.M11, one)
            && math.OperatorEquality(m.M12, zero)
            && math.OperatorEquality(m.M13, zero)
            && math.OperatorEquality(m.M21, zero)
            && math.OperatorEquality(m.M22, one)
            && math.OperatorEquality(m.M23, zero)
            && math.OperatorEquality(m.M31, zero)
            && math.OperatorEquality(m.M32, zero)
            && math.OperatorEquality(m.M33, one)
            && math.OperatorEquality(m.M41, zero)
            && math.OperatorEquality(m.M42, zero)
            && math.OperatorEquality(m.M43, zero))
        {
            return true;
        }

        return false;
    }
}
