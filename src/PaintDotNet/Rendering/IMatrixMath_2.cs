namespace PaintDotNet.Rendering;

/// <summary>
/// The math shared by every matrix shape, on a matrix struct of type <typeparamref name="TMatrix"/>:
/// an instance of the math, not of a matrix. Matrices are passed by readonly reference.
/// </summary>
internal interface IMatrixMath<T, TMatrix>
    where T : struct
    where TMatrix : struct, IMatrix<T>
{
    /// <summary>Element-wise equality, as Equals.</summary>
    bool EqualsByRef(in TMatrix a, in TMatrix b);

    /// <summary>Element-wise equality, as the == operator.</summary>
    bool OperatorEqualityByRef(in TMatrix a, in TMatrix b);

    int GetHashCodeByRef(in TMatrix x);

    bool IsFinite(in TMatrix m);

    bool IsIdentity(in TMatrix m);
}
