using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

// The members of Matrix5x4Math that its interface part forwards to and Matrix5x4Math.cs does not
// hold: == equality, finiteness, identity, and building from a 4x4 matrix.
internal readonly partial struct Matrix5x4Math<T, TMatrix>
{
    /// <summary>Element-wise ==, so a NaN element makes two matrices unequal.</summary>
    public bool OperatorEqualityByRef(in TMatrix a, in TMatrix b) =>
        a.M11 == b.M11 && a.M12 == b.M12 && a.M13 == b.M13 && a.M14 == b.M14 &&
        a.M21 == b.M21 && a.M22 == b.M22 && a.M23 == b.M23 && a.M24 == b.M24 &&
        a.M31 == b.M31 && a.M32 == b.M32 && a.M33 == b.M33 && a.M34 == b.M34 &&
        a.M41 == b.M41 && a.M42 == b.M42 && a.M43 == b.M43 && a.M44 == b.M44 &&
        a.M51 == b.M51 && a.M52 == b.M52 && a.M53 == b.M53 && a.M54 == b.M54;

    public bool IsFinite(in TMatrix m) =>
        T.IsFinite(m.M11) && T.IsFinite(m.M12) && T.IsFinite(m.M13) && T.IsFinite(m.M14) &&
        T.IsFinite(m.M21) && T.IsFinite(m.M22) && T.IsFinite(m.M23) && T.IsFinite(m.M24) &&
        T.IsFinite(m.M31) && T.IsFinite(m.M32) && T.IsFinite(m.M33) && T.IsFinite(m.M34) &&
        T.IsFinite(m.M41) && T.IsFinite(m.M42) && T.IsFinite(m.M43) && T.IsFinite(m.M44) &&
        T.IsFinite(m.M51) && T.IsFinite(m.M52) && T.IsFinite(m.M53) && T.IsFinite(m.M54);

    /// <summary>Ones on the diagonal of the 4x4 part, zeros elsewhere, including the offset row.</summary>
    public bool IsIdentity(in TMatrix m) =>
        m.M11 == T.One && m.M12 == T.Zero && m.M13 == T.Zero && m.M14 == T.Zero &&
        m.M21 == T.Zero && m.M22 == T.One && m.M23 == T.Zero && m.M24 == T.Zero &&
        m.M31 == T.Zero && m.M32 == T.Zero && m.M33 == T.One && m.M34 == T.Zero &&
        m.M41 == T.Zero && m.M42 == T.Zero && m.M43 == T.Zero && m.M44 == T.One &&
        m.M51 == T.Zero && m.M52 == T.Zero && m.M53 == T.Zero && m.M54 == T.Zero;

    /// <summary>The 4x4 matrix as the linear part (rows 1 to 4), with a zero offset row.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TMatrix From4x4<TMatrix4x4>(in TMatrix4x4 m)
        where TMatrix4x4 : struct, IMatrix4x4<T>
    {
        return Create(
            m.M11, m.M12, m.M13, m.M14,
            m.M21, m.M22, m.M23, m.M24,
            m.M31, m.M32, m.M33, m.M34,
            m.M41, m.M42, m.M43, m.M44,
            T.Zero, T.Zero, T.Zero, T.Zero);
    }
}
