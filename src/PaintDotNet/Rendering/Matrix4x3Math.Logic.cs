using System.Numerics;

namespace PaintDotNet.Rendering;

// The members of Matrix4x3Math that its interface part forwards to and its main file does not hold:
// == equality, finiteness, identity and the identity matrix.
internal readonly partial struct Matrix4x3Math<T, TMatrix>
{
    /// <summary>Element-wise ==, so a NaN element makes two matrices unequal.</summary>
    public bool OperatorEqualityByRef(in TMatrix a, in TMatrix b) =>
        a.M11 == b.M11 && a.M12 == b.M12 && a.M13 == b.M13 &&
        a.M21 == b.M21 && a.M22 == b.M22 && a.M23 == b.M23 &&
        a.M31 == b.M31 && a.M32 == b.M32 && a.M33 == b.M33 &&
        a.M41 == b.M41 && a.M42 == b.M42 && a.M43 == b.M43;

    public bool IsFinite(in TMatrix m) =>
        T.IsFinite(m.M11) && T.IsFinite(m.M12) && T.IsFinite(m.M13) &&
        T.IsFinite(m.M21) && T.IsFinite(m.M22) && T.IsFinite(m.M23) &&
        T.IsFinite(m.M31) && T.IsFinite(m.M32) && T.IsFinite(m.M33) &&
        T.IsFinite(m.M41) && T.IsFinite(m.M42) && T.IsFinite(m.M43);

    /// <summary>Ones on the diagonal of the 3x3 part, zeros elsewhere, including the translation row.</summary>
    public bool IsIdentity(in TMatrix m) =>
        m.M11 == T.One && m.M12 == T.Zero && m.M13 == T.Zero &&
        m.M21 == T.Zero && m.M22 == T.One && m.M23 == T.Zero &&
        m.M31 == T.Zero && m.M32 == T.Zero && m.M33 == T.One &&
        m.M41 == T.Zero && m.M42 == T.Zero && m.M43 == T.Zero;

    /// <summary>Ones on the diagonal of the 3x3 part, a zero translation row.</summary>
    public TMatrix CreateIdentity() => Create(
        T.One, T.Zero, T.Zero,
        T.Zero, T.One, T.Zero,
        T.Zero, T.Zero, T.One,
        T.Zero, T.Zero, T.Zero);
}
