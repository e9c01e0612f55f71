namespace PaintDotNet.Rendering;

/// <summary>
/// A matrix whose elements are of type <typeparamref name="T"/>. The shape-specific interfaces
/// (<see cref="IMatrix4x4{T}"/>, <see cref="IMatrix5x4{T}"/>, ...) give the elements, so that the
/// generic matrix math can read and build any struct of that shape.
/// </summary>
internal interface IMatrix<T>
    where T : struct
{
}
