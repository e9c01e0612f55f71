namespace PaintDotNet.Rendering;

/// <summary>The math of 5x4 matrices on a matrix struct of type <typeparamref name="TMatrix"/>.</summary>
internal interface IMatrix5x4Math<T, TMatrix>
    : IMatrixMath<T, TMatrix>
    where T : struct
    where TMatrix : struct, IMatrix5x4<T>
{
    /// <summary>The 5x4 matrix with the 4x4 matrix as its linear part and a zero offset row.</summary>
    TMatrix From4x4<TMatrix4x4>(in TMatrix4x4 m)
        where TMatrix4x4 : struct, IMatrix4x4<T>;
}
