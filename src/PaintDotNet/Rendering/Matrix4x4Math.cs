/*
 * Builds, compares, hashes, multiplies and inverts 4×4 matrices whose element type and arithmetic
 * both come in as generic parameters, so one body of code serves any pairing of a number type with
 * its IRealMath implementation. Inputs are read by ref and results are written through out
 * parameters. The rotation, scaling, translation and perspective builders route through Create or
 * CreateIdentity, with translation kept in M41–M43 and the perspective term in M34. Transform
 * multiplies two matrices. HasInverse and TryInvert compute the same determinant by cofactor
 * expansion along the first row and treat an absolute determinant below math.Epsilon as singular;
 * GetInverse wraps TryInvert.
 */
using System.Runtime.CompilerServices;
namespace PaintDotNet.Rendering;
/// <summary>
/// The struct holds no instance fields, and every method reads only the static fields below. Any
/// instance, including a default one, therefore behaves the same. Because the static fields live in
/// a generic type, each closed combination of T, TRealMath and TMatrix gets its own copies.
/// </summary>
internal readonly struct Matrix4x4Math<T, TRealMath, TMatrix> : IMatrix4x4Math<T, TRealMath, TMatrix>
    where T: struct
    where TRealMath : struct, IRealMath<T>
    where TMatrix : struct, IMatrix4x4<T>
{
    public void Copy(ref TMatrix m, out TMatrix result)
    {
        // TMatrix exposes its elements as properties, and the language does not allow setting a
        // property on an unassigned out struct, so the matrix is default-constructed first. The
        // same reason applies wherever CreateZero precedes property writes below.
        CreateZero(out result);
        result.M11 = m.M11;
        result.M12 = m.M12;
        result.M13 = m.M13;
        result.M14 = m.M14;
        result.M21 = m.M21;
        result.M22 = m.M22;
        result.M23 = m.M23;
        result.M24 = m.M24;
        result.M31 = m.M31;
        result.M32 = m.M32;
        result.M33 = m.M33;
        result.M34 = m.M34;
        result.M41 = m.M41;
        result.M42 = m.M42;
        result.M43 = m.M43;
        result.M44 = m.M44;
    }

    /// <summary>
    /// Every other builder funnels through here. The arguments are in row-major order, so the first
    /// four become row 1 (M11–M14) and the last four become row 4.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Create(
        T m11, T m12, T m13, T m14,
        T m21, T m22, T m23, T m24,
        T m31, T m32, T m33, T m34,
        T m41, T m42, T m43, T m44,
        out TMatrix result)
    {
        CreateZero(out result);
        result.M11 = m11;
        result.M12 = m12;
        result.M13 = m13;
        result.M14 = m14;
        result.M21 = m21;
        result.M22 = m22;
        result.M23 = m23;
        result.M24 = m24;
        result.M31 = m31;
        result.M32 = m32;
        result.M33 = m33;
        result.M34 = m34;
        result.M41 = m41;
        result.M42 = m42;
        result.M43 = m43;
        result.M44 = m44;
    }

    /// <summary>
    /// Uses the cached zero and one fields, so math.Zero and math.One are not called again on each
    /// build.
    /// </summary>
    public void CreateIdentity(out TMatrix result) =>
        Create(
            one, zero, zero, zero,
            zero, one, zero, zero,
            zero, zero, one, zero,
            zero, zero, zero, one,
            out result);

    public void CreatePerspective(T depth, out TMatrix result)
    {
        // A positive depth gives M34 = −1/depth; for example, depth 4 gives −0.25. A depth of zero
        // or below leaves the plain identity. The depth > 0 test is what keeps this from dividing
        // by zero.
        T derived = math.IsGreaterThan(depth, math.Zero) ? math.Negate(math.Divide(math.One, depth)) : math.Zero;

        CreateIdentity(out result);
        // With elements multiplied row by column, the fourth output component becomes z·M34 + 1.
        // At depth 4, a point at z = 2 gets 1 − 0.5 = 0.5, while z = 0 keeps 1.
        result.M34 = derived;
    }

    /// <summary>
    /// The angle is in degrees and is converted by math.DegreesToRadians before the radian overload
    /// runs. The same pattern is used for the X, Y and Z overloads.
    /// </summary>
    public void CreateRotationArbitraryAxis(T axisX, T axisY, T axisZ, T angle, out TMatrix result) =>
        CreateRotationArbitraryAxisByRadians(axisX, axisY, axisZ, math.DegreesToRadians(angle), out result);

    public void CreateRotationArbitraryAxisByRadians(T axisX, T axisY, T axisZ, T radians, out TMatrix result)
    {
        // The axis length is not checked, so the caller must pass a nonzero axis for the three
        // divisions below to yield a unit vector. The axis need not already be unit length.
        T length = math.Sqrt(
            math.Add(
                math.Multiply(axisX, axisX),
                math.Multiply(axisY, axisY),
                math.Multiply(axisZ, axisZ)
            )
        );

        T xNorm = math.Divide(axisX, length);
        T yNorm = math.Divide(axisY, length);
        T zNorm = math.Divide(axisZ, length);

        T sina = math.Sin(radians);
        T cosa = math.Cos(radians);
        // Despite its name, this holds 1 − cos, the usual factor in the axis–angle rotation
        // formula.
        T negcosa = math.Subtract(math.One, cosa);

        // Each diagonal entry uses 1 + (1 − cos)(n² − 1), which equals cos + n²(1 − cos) for a
        // unit axis. For example, axis (0,0,1) at 90° gives sin = 1, cos = 0, so M11 = 0, M12 = 1,
        // M21 = −1, M22 = 0 and M33 = 1. This matches CreateRotationZByRadians at the same angle.
        this.Create(
            math.Add(math.One, math.Multiply(negcosa, math.Subtract(math.Multiply(xNorm, xNorm), math.One))),
            math.Add(math.Multiply(zNorm, sina), math.Multiply(negcosa, xNorm, yNorm)),
            math.Add(math.Multiply(math.Negate(yNorm), sina), math.Multiply(negcosa, xNorm, zNorm)),
            math.Zero,

            math.Add(math.Multiply(math.Negate(zNorm), sina), math.Multiply(negcosa, xNorm, yNorm)),
            math.Add(math.One, math.Multiply(negcosa, math.Subtract(math.Multiply(yNorm, yNorm), math.One))),
            math.Add(math.Multiply(xNorm, sina), math.Multiply(negcosa, yNorm, zNorm)),
            math.Zero,

            math.Add(math.Multiply(yNorm, sina), math.Multiply(negcosa, zNorm, xNorm)),
            math.Add(math.Multiply(math.Negate(xNorm), sina), math.Multiply(negcosa, zNorm, yNorm)),
            math.Add(math.One, math.Multiply(negcosa, math.Subtract(math.Multiply(zNorm, zNorm), math.One))),
            math.Zero,

            math.Zero,
            math.Zero,
            math.Zero,
            math.One,

            out result
        );
    }

    public void CreateRotationX(T angleX, out TMatrix result) =>
        CreateRotationXByRadians(math.DegreesToRadians(angleX), out result);

    public void CreateRotationXByRadians(T radX, out TMatrix result)
    {
        T sin = math.Sin(radX);
        T cos = math.Cos(radX);

        // Row 1 and column 1 stay as identity, so x is unchanged. The sin term sits at M23 and
        // −sin at M32, following the same sign layout as the Z rotation.
        this.Create(
            math.One, math.Zero, math.Zero, math.Zero,
            math.Zero, cos, sin, math.Zero,
            math.Zero, math.Negate(sin), cos, math.Zero,
            math.Zero, math.Zero, math.Zero, math.One,
            out result);
    }

    public void CreateRotationY(T angleY, out TMatrix result) =>
        CreateRotationYByRadians(math.DegreesToRadians(angleY), out result);

    public void CreateRotationYByRadians(T radY, out TMatrix result)
    {
        T sin = math.Sin(radY);
        T cos = math.Cos(radY);

        // For the Y rotation, −sin sits at M13 and sin at M31. This is the reverse of the X and Z
        // layouts and matches what the arbitrary-axis builder gives for axis (0,1,0).
        this.Create(
            cos, math.Zero, math.Negate(sin), math.Zero,
            math.Zero, math.One, math.Zero, math.Zero,
            sin, math.Zero, cos, math.Zero,
            math.Zero, math.Zero, math.Zero, math.One,
            out result);
    }

    public void CreateRotationZ(T angleZ, out TMatrix result) =>
        CreateRotationZByRadians(math.DegreesToRadians(angleZ), out result);

    public void CreateRotationZByRadians(T radZ, out TMatrix result)
    {
        T sin = math.Sin(radZ);
        T cos = math.Cos(radZ);

        // For the Z rotation, sin sits at M12 and −sin at M21. Row 3 and column 3 stay as
        // identity, so z is untouched.
        this.Create(
            cos, sin, math.Zero, math.Zero,
            math.Negate(sin), cos, math.Zero, math.Zero,
            math.Zero, math.Zero, math.One, math.Zero,
            math.Zero, math.Zero, math.Zero, math.One,
            out result);
    }

    public void CreateScaling(T scaleX, T scaleY, T scaleZ, out TMatrix result)
    {
        // Starting from identity leaves M44 at one and all off-diagonal entries at zero, so only
        // the three diagonal scale factors change.
        CreateIdentity(out result);
        result.M11 = scaleX;
        result.M22 = scaleY;
        result.M33 = scaleZ;
    }

    public void CreateTranslation(T dx, T dy, T dz, out TMatrix result)
    {
        // Translation lives in the fourth row. It takes effect when a row vector whose fourth
        // component is 1 is multiplied by this matrix.
        CreateIdentity(out result);
        result.M41 = dx;
        result.M42 = dy;
        result.M43 = dz;
    }

    /// <summary>
    /// Produces whatever new TMatrix() yields; callers then overwrite the elements they need.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CreateZero(out TMatrix result)
    {
        result = new TMatrix();
    }

    /// <summary>
    /// Takes copies by value and forwards to the by-ref version, so both overloads share one
    /// comparison.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(TMatrix a, TMatrix b)
    {
        return EqualsByRef(ref a, ref b);
    }

    /// <summary>
    /// Compares element by element with math.Equals in row-major order, stopping at the first
    /// mismatch.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool EqualsByRef(ref TMatrix a, ref TMatrix b)
    {
        return
            math.Equals(a.M11, b.M11) &&
            math.Equals(a.M12, b.M12) &&
            math.Equals(a.M13, b.M13) &&
            math.Equals(a.M14, b.M14) &&
            math.Equals(a.M21, b.M21) &&
            math.Equals(a.M22, b.M22) &&
            math.Equals(a.M23, b.M23) &&
            math.Equals(a.M24, b.M24) &&
            math.Equals(a.M31, b.M31) &&
            math.Equals(a.M32, b.M32) &&
            math.Equals(a.M33, b.M33) &&
            math.Equals(a.M34, b.M34) &&
            math.Equals(a.M41, b.M41) &&
            math.Equals(a.M42, b.M42) &&
            math.Equals(a.M43, b.M43) &&
            math.Equals(a.M44, b.M44);
    }

    /// <summary>
    /// Same walk as EqualsByRef, but it uses math.OperatorEquality. This gives the == semantics of
    /// TRealMath, which may differ from math.Equals.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool OperatorEqualityByRef(ref TMatrix a, ref TMatrix b)
    {
        return
            math.OperatorEquality(a.M11, b.M11) &&
            math.OperatorEquality(a.M12, b.M12) &&
            math.OperatorEquality(a.M13, b.M13) &&
            math.OperatorEquality(a.M14, b.M14) &&
            math.OperatorEquality(a.M21, b.M21) &&
            math.OperatorEquality(a.M22, b.M22) &&
            math.OperatorEquality(a.M23, b.M23) &&
            math.OperatorEquality(a.M24, b.M24) &&
            math.OperatorEquality(a.M31, b.M31) &&
            math.OperatorEquality(a.M32, b.M32) &&
            math.OperatorEquality(a.M33, b.M33) &&
            math.OperatorEquality(a.M34, b.M34) &&
            math.OperatorEquality(a.M41, b.M41) &&
            math.OperatorEquality(a.M42, b.M42) &&
            math.OperatorEquality(a.M43, b.M43) &&
            math.OperatorEquality(a.M44, b.M44);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCode(TMatrix m)
    {
        return GetHashCodeByRef(ref m);
    }

    /// <summary>
    /// Combines the 16 element hashes in row-major order through HashCodeUtil.CombineHashCodes. It
    /// calls each element's own GetHashCode rather than going through math.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetHashCodeByRef(ref TMatrix m)
    {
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
            m.M44.GetHashCode()
        );
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this reads as IsIdentity OR all 16 elements
    /// finite. The identity check is a shortcut, since an identity's elements are all finite
    /// anyway.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsFinite(ref TMatrix m)
    {
        return
            IsIdentity(ref m) ||
            math.IsFinite(m.M11) &&
            math.IsFinite(m.M12) &&
            math.IsFinite(m.M13) &&
            math.IsFinite(m.M14) &&
            math.IsFinite(m.M21) &&
            math.IsFinite(m.M22) &&
            math.IsFinite(m.M23) &&
            math.IsFinite(m.M24) &&
            math.IsFinite(m.M31) &&
            math.IsFinite(m.M32) &&
            math.IsFinite(m.M33) &&
            math.IsFinite(m.M34) &&
            math.IsFinite(m.M41) &&
            math.IsFinite(m.M42) &&
            math.IsFinite(m.M43) &&
            math.IsFinite(m.M44);
    }

    /// <summary>
    /// Tests with OperatorEquality against the cached one and zero. An element that differs from 1
    /// or 0 by any amount, however small, makes the matrix not the identity.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsIdentity(ref TMatrix m)
    {
        return
            math.OperatorEquality(m.M11, one) &&
            math.OperatorEquality(m.M12, zero) &&
            math.OperatorEquality(m.M13, zero) &&
            math.OperatorEquality(m.M14, zero) &&
            math.OperatorEquality(m.M21, zero) &&
            math.OperatorEquality(m.M22, one) &&
            math.OperatorEquality(m.M23, zero) &&
            math.OperatorEquality(m.M24, zero) &&
            math.OperatorEquality(m.M31, zero) &&
            math.OperatorEquality(m.M32, zero) &&
            math.OperatorEquality(m.M33, one) &&
            math.OperatorEquality(m.M34, zero) &&
            math.OperatorEquality(m.M41, zero) &&
            math.OperatorEquality(m.M42, zero) &&
            math.OperatorEquality(m.M43, zero) &&
            math.OperatorEquality(m.M44, one);
    }

    /// <summary>
    /// Standard product a × b: result[i][j] is the sum over k of a[i][k]·b[k][j]. Rows of a meet
    /// columns of b, so swapping a and b generally changes the result. The four-argument math.Add
    /// sums the four products for each element.
    /// </summary>
    public void Transform(ref TMatrix a, ref TMatrix b, out TMatrix result)
    {
        CreateZero(out result);
        result.M11 = math.Add(
            math.Multiply(a.M11, b.M11),
            math.Multiply(a.M12, b.M21),
            math.Multiply(a.M13, b.M31),
            math.Multiply(a.M14, b.M41));

        result.M12 = math.Add(
            math.Multiply(a.M11, b.M12),
            math.Multiply(a.M12, b.M22),
            math.Multiply(a.M13, b.M32),
            math.Multiply(a.M14, b.M42));

        result.M13 = math.Add(
            math.Multiply(a.M11, b.M13),
            math.Multiply(a.M12, b.M23),
            math.Multiply(a.M13, b.M33),
            math.Multiply(a.M14, b.M43));

        result.M14 = math.Add(
            math.Multiply(a.M11, b.M14),
            math.Multiply(a.M12, b.M24),
            math.Multiply(a.M13, b.M34),
            math.Multiply(a.M14, b.M44));

        result.M21 = math.Add(
            math.Multiply(a.M21, b.M11),
            math.Multiply(a.M22, b.M21),
            math.Multiply(a.M23, b.M31),
            math.Multiply(a.M24, b.M41));

        result.M22 = math.Add(
            math.Multiply(a.M21, b.M12),
            math.Multiply(a.M22, b.M22),
            math.Multiply(a.M23, b.M32),
            math.Multiply(a.M24, b.M42));

        result.M23 = math.Add(
            math.Multiply(a.M21, b.M13),
            math.Multiply(a.M22, b.M23),
            math.Multiply(a.M23, b.M33),
            math.Multiply(a.M24, b.M43));

        result.M24 = math.Add(
            math.Multiply(a.M21, b.M14),
            math.Multiply(a.M22, b.M24),
            math.Multiply(a.M23, b.M34),
            math.Multiply(a.M24, b.M44));

        result.M31 = math.Add(
            math.Multiply(a.M31, b.M11),
            math.Multiply(a.M32, b.M21),
            math.Multiply(a.M33, b.M31),
            math.Multiply(a.M34, b.M41));

        result.M32 = math.Add(
            math.Multiply(a.M31, b.M12),
            math.Multiply(a.M32, b.M22),
            math.Multiply(a.M33, b.M32),
            math.Multiply(a.M34, b.M42));

        result.M33 = math.Add(
            math.Multiply(a.M31, b.M13),
            math.Multiply(a.M32, b.M23),
            math.Multiply(a.M33, b.M33),
            math.Multiply(a.M34, b.M43));

        result.M34 = math.Add(
            math.Multiply(a.M31, b.M14),
            math.Multiply(a.M32, b.M24),
            math.Multiply(a.M33, b.M34),
            math.Multiply(a.M34, b.M44));

        result.M41 = math.Add(
            math.Multiply(a.M41, b.M11),
            math.Multiply(a.M42, b.M21),
            math.Multiply(a.M43, b.M31),
            math.Multiply(a.M44, b.M41));

        result.M42 = math.Add(
            math.Multiply(a.M41, b.M12),
            math.Multiply(a.M42, b.M22),
            math.Multiply(a.M43, b.M32),
            math.Multiply(a.M44, b.M42));

        result.M43 = math.Add(
            math.Multiply(a.M41, b.M13),
            math.Multiply(a.M42, b.M23),
            math.Multiply(a.M43, b.M33),
            math.Multiply(a.M44, b.M43));

        result.M44 = math.Add(
            math.Multiply(a.M41, b.M14),
            math.Multiply(a.M42, b.M24),
            math.Multiply(a.M43, b.M34),
            math.Multiply(a.M44, b.M44));
    }

    /// <summary>
    /// Repeats TryInvert's determinant steps without building the inverse. Its answer matches
    /// TryInvert's return value for the same matrix.
    /// </summary>
    public bool HasInverse(ref TMatrix matrix)
    {
        T m11 = matrix.M11;
        T m12 = matrix.M12;
        T m13 = matrix.M13;
        T m14 = matrix.M14;
        T m21 = matrix.M21;
        T m22 = matrix.M22;
        T m23 = matrix.M23;
        T m24 = matrix.M24;
        T m31 = matrix.M31;
        T m32 = matrix.M32;
        T m33 = matrix.M33;
        T m34 = matrix.M34;
        T m41 = matrix.M41;
        T m42 = matrix.M42;
        T m43 = matrix.M43;
        T m44 = matrix.M44;

        // num4 through num9 are the six 2×2 minors formed from rows 3 and 4, one for each pair of
        // columns. Each is reused by two or three of the cofactors below.
        T num4 = math.Subtract(math.Multiply(m33, m44), math.Multiply(m34, m43));
        T num5 = math.Subtract(math.Multiply(m32, m44), math.Multiply(m34, m42));
        T num6 = math.Subtract(math.Multiply(m32, m43), math.Multiply(m33, m42));
        T num7 = math.Subtract(math.Multiply(m31, m44), math.Multiply(m34, m41));
        T num8 = math.Subtract(math.Multiply(m31, m43), math.Multiply(m33, m41));
        T num9 = math.Subtract(math.Multiply(m31, m42), math.Multiply(m32, m41));

        // num13 through num16 are the signed cofactors of M11 through M14. The Negate calls on
        // num14 and num16 apply the alternating + − + − signs.
        T num13 =
            math.Add(
                math.Subtract(math.Multiply(m22, num4), math.Multiply(m23, num5)),
                math.Multiply(m24, num6)
            );

        T num14 =
            math.Negate(
                math.Add(
                    math.Subtract(math.Multiply(m21, num4), math.Multiply(m23, num7)),
                    math.Multiply(m24, num8)
                )
            );

        T num15 =

            math.Add(
                math.Subtract(math.Multiply(m21, num5), math.Multiply(m22, num7)),
                math.Multiply(m24, num9)
            );

        T num16 =

            math.Negate(
                math.Add(
                    math.Subtract(math.Multiply(m21, num6), math.Multiply(m22, num8)),
                    math.Multiply(m23, num9)
                )
            );

        // This is the first-row cofactor expansion. For example, scaling by (2, 3, 4) gives num4 =
        // 4, num13 = 3·4 = 12 and determinant = 2·12 = 24. The identity gives 1.
        T determinant =

            math.Add(
                math.Multiply(m11, num13),
                math.Add(
                    math.Multiply(m12, num14),
                    math.Add(
                        math.Multiply(m13, num15),
                        math.Multiply(m14, num16)
                    )
                )
            );

        // The matrix counts as invertible when |det| ≥ math.Epsilon, so a tiny but nonzero
        // determinant can still be reported as singular.
        return math.Compare(math.Abs(determinant), math.Epsilon) >= 0;
    }

    /// <summary>
    /// Static initializers run in declaration order. That order sets math before zero and one read
    /// from it, so this field must stay above them.
    /// </summary>
    private static readonly TRealMath math = new();

    private static readonly T zero = math.Zero;
    private static readonly T one = math.One;

    /// <summary>
    /// Delegates to TryInvert, which fills result in both branches. That satisfies the out
    /// parameter before the throw path runs.
    /// </summary>
    public void GetInverse(ref TMatrix matrix, out TMatrix result)
    {
        if (!TryInvert(ref matrix, out result))
        {
            ExceptionUtil.ThrowInvalidOperationException("This matrix is not invertible");
        }
    }

    public bool TryInvert(ref TMatrix matrix, out TMatrix result)
    {
        T m11 = matrix.M11;
        T m12 = matrix.M12;
        T m13 = matrix.M13;
        T m14 = matrix.M14;
        T m21 = matrix.M21;
        T m22 = matrix.M22;
        T m23 = matrix.M23;
        T m24 = matrix.M24;
        T m31 = matrix.M31;
        T m32 = matrix.M32;
        T m33 = matrix.M33;
        T m34 = matrix.M34;
        T m41 = matrix.M41;
        T m42 = matrix.M42;
        T m43 = matrix.M43;
        T m44 = matrix.M44;

        // These minors match HasInverse's num4 to num9 but carry different names. For example,
        // num1 here is HasInverse's num7.
        T num4 = math.Subtract(math.Multiply(m33, m44), math.Multiply(m34, m43));
        T num3 = math.Subtract(math.Multiply(m32, m44), math.Multiply(m34, m42));
        T num2 = math.Subtract(math.Multiply(m32, m43), math.Multiply(m33, m42));
        T num1 = math.Subtract(math.Multiply(m31, m44), math.Multiply(m34, m41));
        T num12 = math.Subtract(math.Multiply(m31, m43), math.Multiply(m33, m41));
        T num11 = math.Subtract(math.Multiply(m31, m42), math.Multiply(m32, m41));

        // num20, num19, num18 and num17 are the signed cofactors of row 1. They feed both the
        // determinant and the first column of the inverse.
        T num20 =
            math.Add(
                math.Subtract(math.Multiply(m22, num4), math.Multiply(m23, num3)),
                math.Multiply(m24, num2)
            );

        T num19 =
            math.Negate(
                math.Add(
                    math.Subtract(math.Multiply(m21, num4), math.Multiply(m23, num1)),
                    math.Multiply(m24, num12)
                )
            );

        T num18 =

            math.Add(
                math.Subtract(math.Multiply(m21, num3), math.Multiply(m22, num1)),
                math.Multiply(m24, num11)
            );

        T num17 =

            math.Negate(
                math.Add(
                    math.Subtract(math.Multiply(m21, num2), math.Multiply(m22, num12)),
                    math.Multiply(m23, num11)
                )
            );

        T det =

            math.Add(
                math.Multiply(m11, num20),
                math.Add(
                    math.Multiply(m12, num19),
                    math.Add(
                        math.Multiply(m13, num18),
                        math.Multiply(m14, num17)
                    )
                )
            );

        // On a singular matrix, every element of result is set to math.NaN before returning false.
        // A caller that ignores the return value therefore gets a visibly invalid matrix.
        if (math.Compare(math.Abs(det), math.Epsilon) < 0)
        {
            Create(
                math.NaN, math.NaN, math.NaN, math.NaN,
                math.NaN, math.NaN, math.NaN, math.NaN,
                math.NaN, math.NaN, math.NaN, math.NaN,
                math.NaN, math.NaN, math.NaN, math.NaN,
                out result);

            return false;
        }
        else
        {
            // The reciprocal is taken once, and each of the 16 entries is multiplied by it instead
            // of being divided separately.
            T d = math.Divide(math.One, det);

            // The inverse is the transposed cofactor matrix divided by det, so the cofactors of
            // row i fill column i. Each of the 16 elements is assigned exactly once, column by
            // column.
            result = new TMatrix();
            result.M11 = math.Multiply(num20, d);
            result.M21 = math.Multiply(num19, d);
            result.M31 = math.Multiply(num18, d);
            // For a translation by (5, 0, 0), det is 1 and num12 = 0 − 1·5 = −5. That makes num17
            // = −(0 − 1·(−5) + 0) = −5, so M41 = −5, the opposite translation.
            result.M41 = math.Multiply(num17, d);

            // Column 2 is built from row 2's cofactors. These reuse the rows 3–4 minors with row
            // 1's elements in place of row 2's.
            result.M12 =
                math.Multiply(
                    math.Negate(
                        math.Add(
                            math.Subtract(math.Multiply(m12, num4), math.Multiply(m13, num3)),
                            math.Multiply(m14, num2)
                        )
                    ),
                    d
                );

            result.M22 =

                math.Multiply(
                    math.Add(
                        math.Subtract(math.Multiply(m11, num4), math.Multiply(m13, num1)),
                        math.Multiply(m14, num12)
                    ),
                    d
                );

            result.M32 =
                math.Multiply(
                    math.Negate(
                        math.Add(
                            math.Subtract(math.Multiply(m11, num3), math.Multiply(m12, num1)),
                            math.Multiply(m14, num11)
                        )
                    ),
                    d
                );

            result.M42 =

                math.Multiply(
                    math.Add(
                        math.Subtract(math.Multiply(m11, num2), math.Multiply(m12, num12)),
                        math.Multiply(m13, num11)
                    ),
                    d
                );

            // Column 3 needs the cofactors of row 3, which need fresh minors from rows 2 and 4.
            // Hence these six new values.
            T num5 = math.Subtract(math.Multiply(m23, m44), math.Multiply(m24, m43));
            T num6 = math.Subtract(math.Multiply(m22, m44), math.Multiply(m24, m42));
            T num7 = math.Subtract(math.Multiply(m22, m43), math.Multiply(m23, m42));
            T num8 = math.Subtract(math.Multiply(m21, m44), math.Multiply(m24, m41));
            T num9 = math.Subtract(math.Multiply(m21, m43), math.Multiply(m23, m41));
            T num10 = math.Subtract(math.Multiply(m21, m42), math.Multiply(m22, m41));

            result.M13 =
                math.Multiply(
                    math.Add(
                        math.Subtract(math.Multiply(m12, num5), math.Multiply(m13, num6)),
                        math.Multiply(m14, num7)
                    ),
                    d
                );

            result.M23 =

                math.Multiply(
                    math.Negate(
                        math.Add(
                            math.Subtract(math.Multiply(m11, num5), math.Multiply(m13, num8)),
                            math.Multiply(m14, num9)
                        )
                    ),
                    d
                );

            result.M33 =
                math.Multiply(
                    math.Add(
                        math.Subtract(math.Multiply(m11, num6), math.Multiply(m12, num8)),
                        math.Multiply(m14, num10)
                    ),
                    d
                );

            result.M43 =

                math.Multiply(
                    math.Negate(
                        math.Add(
                            math.Subtract(math.Multiply(m11, num7), math.Multiply(m12, num9)),
                            math.Multiply(m13, num10)
                        )
                    ),
                    d
                );

            // Column 4 needs the cofactors of row 4, built from minors of rows 2 and 3. The "a"
            // suffix keeps them apart from num17, num18 and num19 above, which still hold row 1's
            // cofactors.
            T num14 = math.Subtract(math.Multiply(m23, m34), math.Multiply(m24, m33));
            T num15 = math.Subtract(math.Multiply(m22, m34), math.Multiply(m24, m32));
            T num16 = math.Subtract(math.Multiply(m22, m33), math.Multiply(m23, m32));
            T num17a = math.Subtract(math.Multiply(m21, m34), math.Multiply(m24, m31));
            T num18a = math.Subtract(math.Multiply(m21, m33), math.Multiply(m23, m31));
            T num19a = math.Subtract(math.Multiply(m21, m32), math.Multiply(m22, m31));

            result.M14 =
                math.Multiply(
                    math.Negate(
                        math.Add(
                            math.Subtract(math.Multiply(m12, num14), math.Multiply(m13, num15)),
                            math.Multiply(m14, num16)
                        )
                    ),
                    d
                );

            result.M24 =

                math.Multiply(
                    math.Add(
                        math.Subtract(math.Multiply(m11, num14), math.Multiply(m13, num17a)),
                        math.Multiply(m14, num18a)
                    ),
                    d
                );

            result.M34 =
                math.Multiply(
                    math.Negate(
                        math.Add(
                            math.Subtract(math.Multiply(m11, num15), math.Multiply(m12, num17a)),
                            math.Multiply(m14, num19a)
                        )
                    ),
                    d
                );

            // For the scaling (2, 3, 4) example, num16 = 3·4 = 12, so M44 = 12/24 = 0.5 minus zero
            // terms. Likewise M11 = 12/24 = 0.5, the reciprocal of 2.
            result.M44 =
                math.Multiply(
                    math.Add(
                        math.Subtract(math.Multiply(m11, num16), math.Multiply(m12, num18a)),
                        math.Multiply(m13, num19a)
                    ),
                    d
                );

            return true;
        }
    }
}
