/*
 * Adds to IMatrixMath a single Create that takes twelve values row by row, M11 through M43, for
 * 4×3 matrices.
 */
using System.Numerics;

namespace PaintDotNet.Rendering
{
    internal interface IMatrix4x3Math<T, TMatrix>
        : IMatrixMath<T, TMatrix>
        where T : struct, IFloatingPointIeee754<T>
        where TMatrix : struct, IMatrix4x3<T>
    {
        TMatrix Create(
            T m11, T m12, T m13,
            T m21, T m22, T m23,
            T m31, T m32, T m33,
            T m41, T m42, T m43);
    }
}
