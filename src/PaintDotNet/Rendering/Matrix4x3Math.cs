namespace PaintDotNet.Rendering;

using CommunityToolkit.HighPerformance;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

internal readonly partial struct Matrix4x3Math<T, TMatrix>
    : IMatrix4x3Math<T, TMatrix>
    where T : struct, IFloatingPointIeee754<T>
    where TMatrix : struct, IMatrix4x3<T>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TMatrix Create(
        T m11, T m12, T m13,
        T m21, T m22, T m23,
        T m31, T m32, T m33,
        T m41, T m42, T m43)
    {
        // The matrix is built through the interface setters, so any TMatrix whose properties map
        // to its fields works here.
        return new TMatrix
        {
            M11 = m11, M12 = m12, M13 = m13,
            M21 = m21, M22 = m22, M23 = m23,
            M31 = m31, M32 = m32, M33 = m33,
            M41 = m41, M42 = m42, M43 = m43
        };
    }

    /// <summary>
    /// The default value of the struct has every element at zero, which is the zero matrix.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TMatrix CreateZero() => default;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(TMatrix a, TMatrix b) => EqualsByRef(in a, in b);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool EqualsByRef(in TMatrix a, in TMatrix b)
    {
        // Work around JIT compiler bugs by unrolling this loop manually.
        // These issues appeared right when .NET 5 went RTM and keep reappearing.
        // Caused by things like methods in this class being called multiple times
        // per trial. Methods have all been marked with MethodImplOptions.AggressiveInlining
        // but the compiler still has some issues. Keep your eyes peeled on the disassembly.
        return a.M11.Equals(b.M11)
            && a.M12.Equals(b.M12)
            && a.M13.Equals(b.M13)
            && a.M21.Equals(b.M21)
            && a.M22.Equals(b.M22)
            && a.M23.Equals(b.M23)
            && a.M31.Equals(b.M31)
            && a.M32.Equals(b.M32)
            && a.M33.Equals(b.M33)
            && a.M41.Equals(b.M41)
            && a.M42.Equals(b.M42)
            && a.M43.Equals(b.M43);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCode(TMatrix m) => GetHashCodeByRef(in m);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCodeByRef(in TMatrix m)
    {
        // Work around JIT compiler bugs by unrolling this manually.
        return HashCodeUtil.CombineHashCodes(
            m.M11.GetHashCode(),
            m.M12.GetHashCode(),
            m.M13.GetHashCode(),
            m.M21.GetHashCode(),
            m.M22.GetHashCode(),
            m.M23.GetHashCode(),
            m.M31.GetHashCode(),
            m.M32.GetHashCode(),
            m.M33.GetHashCode(),
            m.M41.GetHashCode(),
            m.M42.GetHashCode(),
            m.M43.GetHashCode());
    }

    #region IMatrixMath

    bool IMatrixMath<T, TMatrix>.EqualsByRef(in TMatrix a, in TMatrix b) => EqualsByRef(in a, in b);

    bool IMatrixMath<T, TMatrix>.OperatorEqualityByRef(in TMatrix a, in TMatrix b) => OperatorEqualityByRef(in a, in b);

    int IMatrixMath<T, TMatrix>.GetHashCodeByRef(in TMatrix x) => GetHashCodeByRef(in x);

    bool IMatrixMath<T, TMatrix>.IsFinite(in TMatrix m) => IsFinite(in m);

    bool IMatrixMath<T, TMatrix>.IsIdentity(in TMatrix m) => IsIdentity(in m);
    #endregion
}
