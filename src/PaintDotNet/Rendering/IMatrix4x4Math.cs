/*
 * Declares the 4x4-specific operations added on top of the shared matrix math contract. These
 * build matrices from sixteen elements or from perspective, rotation, scaling and translation
 * values, and also invert and combine them. Every result comes back through an out parameter, and
 * existing matrices are passed by ref, so the struct is not copied on the call.
 */
namespace PaintDotNet.Rendering;

#pragma warning disable IDE1006 // Naming Styles
internal interface IMatrix4x4Math<T, TRealMath, TMatrix> : IMatrixMath<T, TRealMath, TMatrix>
    where T : struct
    where TRealMath : struct, IRealMath<T>
    where TMatrix : struct, IMatrix4x4<T>
{
    /// <summary>
    /// The sixteen elements are given row by row, from m11 through m44.
    /// </summary>
    void Create(T m11, T m12, T m13, T m14, T m21, T m22, T m23, T m24, T m31, T m32, T m33, T m34, T m41, T m42, T m43, T m44, out TMatrix result);
    void CreatePerspective(T depth, out TMatrix result);
    void CreateRotationX(T angleX, out TMatrix result);
    void CreateRotationXByRadians(T radX, out TMatrix result);
    void CreateRotationY(T angleY, out TMatrix result);
    void CreateRotationYByRadians(T radY, out TMatrix result);
    void CreateRotationZ(T angleZ, out TMatrix result);
    void CreateRotationZByRadians(T radZ, out TMatrix result);
    /// <summary>
    /// The axis is passed as three separate components.
    /// </summary>
    void CreateRotationArbitraryAxis(T axisX, T axisY, T axisZ, T angle, out TMatrix result);
    void CreateRotationArbitraryAxisByRadians(T axisX, T axisY, T axisZ, T radians, out TMatrix result);
    void CreateScaling(T scaleX, T scaleY, T scaleZ, out TMatrix result);
    void CreateTranslation(T dx, T dy, T dz, out TMatrix result);
    void GetInverse(ref TMatrix matrix, out TMatrix result);
    bool HasInverse(ref TMatrix matrix);
    void Transform(ref TMatrix a, ref TMatrix b, out TMatrix result);
}
#pragma warning restore IDE1006 // Naming Styles
