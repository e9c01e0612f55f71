namespace PointerToolkit.Arithmetic;

/// <summary>
/// The arithmetic of a scalar type <typeparamref name="T"/>, as a struct instance so generic code
/// over it is specialized per type: conversions in and the operations its callers use.
/// </summary>
internal interface IScalarMath<T>
    where T : struct
{
    T FromDouble(double value);

    T FromInt32(int value);

    T Multiply(T a, T b);

    T Divide(T a, T b);
}
