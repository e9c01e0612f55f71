/*
 * Provides generic 4x4 matrix operations for a floating-point element type T and a matrix type
 * TMatrix whose sixteen elements are read and set by name: the product, inversion through 2x2
 * minors, exact equality, finiteness and identity tests, and builders for identity, perspective
 * and rotation matrices. Every builder either ends in Create or starts from CreateIdentity and
 * sets single elements. The rotations that take degrees convert through DegreesToRadians and then
 * call their radians versions, and HasInverse runs the whole of TryInvert only to read its success
 * flag.
 */
using System.Numerics;

namespace PaintDotNet.Rendering;

// The members of Matrix4x4Math that its interface part and GetInverse rely on and
// Matrix4x4FloatMath.cs does not hold: product, inverse, == equality, finiteness and identity.
// Matrices act on row vectors, so a * b applies a first and then b.
internal readonly partial struct Matrix4x4Math<T, TMatrix>
{
    /// <summary>The product a * b.</summary>
    public TMatrix Transform(in TMatrix a, in TMatrix b) => Create(
            (a.M11 * b.M11) + (a.M12 * b.M21) + (a.M13 * b.M31) + (a.M14 * b.M41), (a.M11 * b.M12) + (a.M12 * b.M22) + (a.M13 * b.M32) + (a.M14 * b.M42), (a.M11 * b.M13) + (a.M12 * b.M23) + (a.M13 * b.M33) + (a.M14 * b.M43), (a.M11 * b.M14) + (a.M12 * b.M24) + (a.M13 * b.M34) + (a.M14 * b.M44),
            (a.M21 * b.M11) + (a.M22 * b.M21) + (a.M23 * b.M31) + (a.M24 * b.M41), (a.M21 * b.M12) + (a.M22 * b.M22) + (a.M23 * b.M32) + (a.M24 * b.M42), (a.M21 * b.M13) + (a.M22 * b.M23) + (a.M23 * b.M33) + (a.M24 * b.M43), (a.M21 * b.M14) + (a.M22 * b.M24) + (a.M23 * b.M34) + (a.M24 * b.M44),
            (a.M31 * b.M11) + (a.M32 * b.M21) + (a.M33 * b.M31) + (a.M34 * b.M41), (a.M31 * b.M12) + (a.M32 * b.M22) + (a.M33 * b.M32) + (a.M34 * b.M42), (a.M31 * b.M13) + (a.M32 * b.M23) + (a.M33 * b.M33) + (a.M34 * b.M43), (a.M31 * b.M14) + (a.M32 * b.M24) + (a.M33 * b.M34) + (a.M34 * b.M44),
            (a.M41 * b.M11) + (a.M42 * b.M21) + (a.M43 * b.M31) + (a.M44 * b.M41), (a.M41 * b.M12) + (a.M42 * b.M22) + (a.M43 * b.M32) + (a.M44 * b.M42), (a.M41 * b.M13) + (a.M42 * b.M23) + (a.M43 * b.M33) + (a.M44 * b.M43), (a.M41 * b.M14) + (a.M42 * b.M24) + (a.M43 * b.M34) + (a.M44 * b.M44));

    /// <summary>
    /// Costs a full inversion; when the inverse is needed as well, a single TryInvert call gives
    /// both.
    /// </summary>
    public bool HasInverse(in TMatrix matrix) => TryInvert(in matrix, out _);

    /// <summary>
    /// The inverse by cofactors (adjugate over determinant). Fails, giving the zero matrix, when
    /// the determinant is zero or not finite.
    /// </summary>
    public bool TryInvert(in TMatrix m, out TMatrix result)
    {
        // 2x2 minors of the top two rows (s) and the bottom two rows (c).
        T s0 = (m.M11 * m.M22) - (m.M21 * m.M12);
        T s1 = (m.M11 * m.M23) - (m.M21 * m.M13);
        T s2 = (m.M11 * m.M24) - (m.M21 * m.M14);
        T s3 = (m.M12 * m.M23) - (m.M22 * m.M13);
        T s4 = (m.M12 * m.M24) - (m.M22 * m.M14);
        T s5 = (m.M13 * m.M24) - (m.M23 * m.M14);

        // These are the minors of the bottom two rows, and sj pairs with c(5 - j) on the
        // complementary columns: s0 covers columns 1 and 2 while c5 covers 3 and 4, and s5 covers
        // 3 and 4 while c0 covers 1 and 2.
        T c5 = (m.M33 * m.M44) - (m.M43 * m.M34);
        T c4 = (m.M32 * m.M44) - (m.M42 * m.M34);
        T c3 = (m.M32 * m.M43) - (m.M42 * m.M33);
        T c2 = (m.M31 * m.M44) - (m.M41 * m.M34);
        T c1 = (m.M31 * m.M43) - (m.M41 * m.M33);
        T c0 = (m.M31 * m.M42) - (m.M41 * m.M32);

        // Laplace expansion over the top two rows: each of the six products pairs a top minor with
        // its complementary bottom minor, with signs + - + + - +. For the identity only s0 and c5
        // are nonzero, which gives 1.
        T det = (s0 * c5) - (s1 * c4) + (s2 * c3) + (s3 * c2) - (s4 * c1) + (s5 * c0);
        // Only an exactly zero, infinite or NaN determinant fails; a tiny nonzero determinant
        // passes and produces large elements.
        if (det == T.Zero || !T.IsFinite(det))
        {
            result = default;
            return false;
        }

        // One division and then sixteen multiplications. Each element expands the 3x3 cofactor of
        // the transposed position along one row, reusing the precomputed minors of the other two
        // rows: the first element uses row 2 with the c minors, and the third uses row 4 with the
        // s minors.
        T inv = T.One / det;
        result = Create(
            ((m.M22 * c5) - (m.M23 * c4) + (m.M24 * c3)) * inv,
            ((-m.M12 * c5) + (m.M13 * c4) - (m.M14 * c3)) * inv,
            ((m.M42 * s5) - (m.M43 * s4) + (m.M44 * s3)) * inv,
            ((-m.M32 * s5) + (m.M33 * s4) - (m.M34 * s3)) * inv,

            ((-m.M21 * c5) + (m.M23 * c2) - (m.M24 * c1)) * inv,
            ((m.M11 * c5) - (m.M13 * c2) + (m.M14 * c1)) * inv,
            ((-m.M41 * s5) + (m.M43 * s2) - (m.M44 * s1)) * inv,
            ((m.M31 * s5) - (m.M33 * s2) + (m.M34 * s1)) * inv,

            ((m.M21 * c4) - (m.M22 * c2) + (m.M24 * c0)) * inv,
            ((-m.M11 * c4) + (m.M12 * c2) - (m.M14 * c0)) * inv,
            ((m.M41 * s4) - (m.M42 * s2) + (m.M44 * s0)) * inv,
            ((-m.M31 * s4) + (m.M32 * s2) - (m.M34 * s0)) * inv,

            ((-m.M21 * c3) + (m.M22 * c1) - (m.M23 * c0)) * inv,
            ((m.M11 * c3) - (m.M12 * c1) + (m.M13 * c0)) * inv,
            ((-m.M41 * s3) + (m.M42 * s1) - (m.M43 * s0)) * inv,
            ((m.M31 * s3) - (m.M32 * s1) + (m.M33 * s0)) * inv);
        return true;
    }

    /// <summary>Element-wise ==, so a NaN element makes two matrices unequal.</summary>
    public bool OperatorEqualityByRef(in TMatrix a, in TMatrix b) =>
        a.M11 == b.M11 && a.M12 == b.M12 && a.M13 == b.M13 && a.M14 == b.M14 &&
        a.M21 == b.M21 && a.M22 == b.M22 && a.M23 == b.M23 && a.M24 == b.M24 &&
        a.M31 == b.M31 && a.M32 == b.M32 && a.M33 == b.M33 && a.M34 == b.M34 &&
        a.M41 == b.M41 && a.M42 == b.M42 && a.M43 == b.M43 && a.M44 == b.M44;

    /// <summary>
    /// False as soon as any element is NaN or infinite.
    /// </summary>
    public bool IsFinite(in TMatrix m) =>
        T.IsFinite(m.M11) && T.IsFinite(m.M12) && T.IsFinite(m.M13) && T.IsFinite(m.M14) &&
        T.IsFinite(m.M21) && T.IsFinite(m.M22) && T.IsFinite(m.M23) && T.IsFinite(m.M24) &&
        T.IsFinite(m.M31) && T.IsFinite(m.M32) && T.IsFinite(m.M33) && T.IsFinite(m.M34) &&
        T.IsFinite(m.M41) && T.IsFinite(m.M42) && T.IsFinite(m.M43) && T.IsFinite(m.M44);

    /// <summary>
    /// The comparisons are exact, so a matrix that is only close to the identity does not count,
    /// such as a rotation by 360 degrees, whose sine is not exactly zero.
    /// </summary>
    public bool IsIdentity(in TMatrix m) =>
        m.M11 == T.One && m.M12 == T.Zero && m.M13 == T.Zero && m.M14 == T.Zero &&
        m.M21 == T.Zero && m.M22 == T.One && m.M23 == T.Zero && m.M24 == T.Zero &&
        m.M31 == T.Zero && m.M32 == T.Zero && m.M33 == T.One && m.M34 == T.Zero &&
        m.M41 == T.Zero && m.M42 == T.Zero && m.M43 == T.Zero && m.M44 == T.One;

    public TMatrix CreateIdentity() => Create(
        T.One, T.Zero, T.Zero, T.Zero,
        T.Zero, T.One, T.Zero, T.Zero,
        T.Zero, T.Zero, T.One, T.Zero,
        T.Zero, T.Zero, T.Zero, T.One);

    /// <summary>Identity with M34 = -1 / depth (0 for a depth of 0).</summary>
    public TMatrix CreatePerspective(T depth)
    {
        TMatrix result = CreateIdentity();
        // For row vectors w' = z * M34 + w, so a depth of 100 takes a point at z = 50 with w = 1
        // to w' = 0.5; a depth of 0 leaves the identity instead of dividing by zero.
        result.M34 = depth == T.Zero ? T.Zero : -T.One / depth;
        return result;
    }

    public TMatrix CreateRotationX(T angleX) => CreateRotationXByRadians(DegreesToRadians(angleX));

    /// <summary>Rows (1 0 0 0), (0 cos sin 0), (0 -sin cos 0), (0 0 0 1).</summary>
    public TMatrix CreateRotationXByRadians(T radX)
    {
        (T sin, T cos) = T.SinCos(radX);
        // A row vector times these rows gives y' = y cos - z sin and z' = y sin + z cos, so 90
        // degrees turns (0, 1, 0) into about (0, 0, 1).
        return Create(
            T.One, T.Zero, T.Zero, T.Zero,
            T.Zero, cos, sin, T.Zero,
            T.Zero, -sin, cos, T.Zero,
            T.Zero, T.Zero, T.Zero, T.One);
    }

    public TMatrix CreateRotationY(T angleY) => CreateRotationYByRadians(DegreesToRadians(angleY));

    /// <summary>Rows (cos 0 -sin 0), (0 1 0 0), (sin 0 cos 0), (0 0 0 1).</summary>
    public TMatrix CreateRotationYByRadians(T radY)
    {
        (T sin, T cos) = T.SinCos(radY);
        // (1, 0, 0) becomes (cos, 0, -sin), so 90 degrees takes x to about (0, 0, -1).
        return Create(
            cos, T.Zero, -sin, T.Zero,
            T.Zero, T.One, T.Zero, T.Zero,
            sin, T.Zero, cos, T.Zero,
            T.Zero, T.Zero, T.Zero, T.One);
    }

    public TMatrix CreateRotationZ(T angleZ) => CreateRotationZByRadians(DegreesToRadians(angleZ));

    /// <summary>Rows (cos sin 0 0), (-sin cos 0 0), (0 0 1 0), (0 0 0 1).</summary>
    public TMatrix CreateRotationZByRadians(T radZ)
    {
        (T sin, T cos) = T.SinCos(radZ);
        // (1, 0, 0) becomes (cos, sin, 0), so 90 degrees takes x to about (0, 1, 0); the cosine of
        // 90 degrees is not exactly zero in floating point.
        return Create(
            cos, sin, T.Zero, T.Zero,
            -sin, cos, T.Zero, T.Zero,
            T.Zero, T.Zero, T.One, T.Zero,
            T.Zero, T.Zero, T.Zero, T.One);
    }

    public TMatrix CreateRotationArbitraryAxis(T axisX, T axisY, T axisZ, T angle) =>
        CreateRotationArbitraryAxisByRadians(axisX, axisY, axisZ, DegreesToRadians(angle));

    /// <summary>
    /// Rotation about the axis (normalized here) through the origin, in the same sense as the
    /// single-axis rotations, which it reproduces for the unit axes.
    /// </summary>
    public TMatrix CreateRotationArbitraryAxisByRadians(T axisX, T axisY, T axisZ, T radians)
    {
        // A zero-length axis makes each division 0 by 0, which fills the matrix with NaN elements
        // that IsFinite rejects.
        T length = T.Sqrt((axisX * axisX) + (axisY * axisY) + (axisZ * axisZ));
        T x = axisX / length;
        T y = axisY / length;
        T z = axisZ / length;
        (T s, T c) = T.SinCos(radians);
        // t = 1 - cos weighs the outer product of the axis with itself; at 0 radians both t and s
        // are 0, and the matrix is the identity.
        T t = T.One - c;
        return Create(
            (t * x * x) + c, (t * x * y) + (s * z), (t * x * z) - (s * y), T.Zero,
            (t * x * y) - (s * z), (t * y * y) + c, (t * y * z) + (s * x), T.Zero,
            (t * x * z) + (s * y), (t * y * z) - (s * x), (t * z * z) + c, T.Zero,
            T.Zero, T.Zero, T.Zero, T.One);
    }

    /// <summary>
    /// CreateChecked turns the integer 180 into T, so that 180 degrees becomes Pi.
    /// </summary>
    private static T DegreesToRadians(T degrees) => degrees * (T.Pi / T.CreateChecked(180));
}
