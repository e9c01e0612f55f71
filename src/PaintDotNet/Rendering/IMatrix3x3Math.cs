/*
 * Instance contract for 3×3 matrices of an IEEE 754 floating type. It covers building a matrix
 * from nine values row by row, scaling, the determinant, the inverse (with a HasInverse test),
 * combining two matrices and transforming an (x, y, z) triple. Matrices are passed by in
 * reference.
 */
using System.Numerics;

namespace PaintDotNet.Rendering
{
    internal interface IMatrix3x3Math<T, TMatrix>
        : IMatrixMath<T, TMatrix>
        where T : struct, IFloatingPointIeee754<T>
        where TMatrix : struct, IMatrix3x3<T>
    {
        TMatrix Create(
            T m11, T m12, T m13,
            T m21, T m22, T m23,
            T m31, T m32, T m33);

        TMatrix CreateScaling(T scaleX, T scaleY, T scaleZ);

        T GetDeterminant(in TMatrix m);

        TMatrix GetInverse(in TMatrix matrix);

        bool HasInverse(in TMatrix matrix);

        TMatrix Transform(in TMatrix a, in TMatrix b);

        (T x, T y, T z) TransformVector(in TMatrix m, T x, T y, T z);
    }
}
