using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

// The identity, the out-parameter forms of Create that Matrix5x4Float calls (results
// through out parameters, as the older matrix math gave them), and the constructor with which
// Matrix5x4Double builds its instance. A default instance (as Matrix5x4Float's) has no converters.
internal readonly partial struct Matrix5x4Math<T, TMatrix>
{
    private readonly Func<IMatrix5x4<T>, TMatrix>? from;
    private readonly Func<((T X, T Y) X, (T X, T Y) Y), TMatrix>? fromVector2Tuple;

    /// <summary>
    /// elementMath names the element arithmetic (GenericDoubleMath for double); the elements are
    /// computed with <typeparamref name="T"/>'s own generic math, so it holds no state to keep.
    /// from builds a TMatrix from any 5x4 matrix of T; fromVector2Tuple builds one from two row
    /// vectors of the 2x2 linear part.
    /// </summary>
    public Matrix5x4Math(
        object elementMath,
        Func<IMatrix5x4<T>, TMatrix> from,
        Func<((T X, T Y) X, (T X, T Y) Y), TMatrix> fromVector2Tuple)
    {
        ArgumentNullException.ThrowIfNull(from);
        ArgumentNullException.ThrowIfNull(fromVector2Tuple);
        this.from = from;
        this.fromVector2Tuple = fromVector2Tuple;
    }

    /// <summary>Ones on the diagonal of the 4x4 part, zeros elsewhere, including the offset row.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TMatrix CreateIdentity() => Create(
        T.One, T.Zero, T.Zero, T.Zero,
        T.Zero, T.One, T.Zero, T.Zero,
        T.Zero, T.Zero, T.One, T.Zero,
        T.Zero, T.Zero, T.Zero, T.One,
        T.Zero, T.Zero, T.Zero, T.Zero);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CreateIdentity(out TMatrix result) => result = CreateIdentity();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Create(T m11, T m12, T m13, T m14,
                       T m21, T m22, T m23, T m24,
                       T m31, T m32, T m33, T m34,
                       T m41, T m42, T m43, T m44,
                       T m51, T m52, T m53, T m54,
                       out TMatrix result)
    {
        result = Create(m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, m41, m42, m43, m44, m51, m52, m53, m54);
    }
}
