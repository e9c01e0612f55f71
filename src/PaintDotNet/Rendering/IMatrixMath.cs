namespace PaintDotNet.Rendering;

#pragma warning disable IDE1006 // Naming Styles
// This is the math for a matrix, not an instance of a matrix.
internal interface IMatrixMath<T, TRealMath, TMatrix>
    where T : struct
    where TRealMath : struct, IRealMath<T>
    where TMatrix : struct, IMatrix<T>
{
    /// <summary>
    /// Results come back through out parameters, so every implementation must assign result before
    /// it returns.
    /// </summary>
    void Copy(ref TMatrix m, out TMatrix result);
    void CreateIdentity(out TMatrix result);
    void CreateZero(out TMatrix result);
    bool EqualsByRef(ref TMatrix a, ref TMatrix b);

    bool OperatorEqualityByRef(ref TMatrix a, ref TMatrix b);

    /// <summary>
    /// Must agree with EqualsByRef: two matrices it calls equal must get the same hash code.
    /// </summary>
    int GetHashCodeByRef(ref TMatrix x);
    bool IsFinite(ref TMatrix m);

    /// <summary>
    /// Indicates whether the current matrix is the identity matrix.
    /// </summary>
    /// <value>
    /// <see langword="true" /> if the current matrix is the identity matrix ;
    /// otherwise, <see langword="false" />.
    /// </value>
    bool IsIdentity(ref TMatrix m);
}
#pragma warning restore IDE1006 // Naming Styles
