/*
 * Pairs a value of type T with the double-precision rectangle that bounds it.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Brushes;

internal readonly struct Sprite<T>
{
    public RectDouble Bounds { get; init; }

    public T Value { get; init; }

    public Sprite(
        RectDouble bounds,
        T value)
    {
        Bounds = bounds;
        Value = value;
    }
}
