namespace PaintDotNet.Rendering;

/// <summary>The math of 4x4 matrices on a matrix struct of type <typeparamref name="TMatrix"/>.</summary>
internal interface IMatrix4x4Math<T, TMatrix>
    : IMatrixMath<T, TMatrix>
    where T : struct
    where TMatrix : struct, IMatrix4x4<T>
{
    TMatrix GetInverse(in TMatrix matrix);

    bool HasInverse(in TMatrix matrix);

    /// <summary>The product a * b.</summary>
    TMatrix Transform(in TMatrix a, in TMatrix b);
}
