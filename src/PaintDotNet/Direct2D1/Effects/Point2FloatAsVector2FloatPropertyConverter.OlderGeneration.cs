/*
 * Lets callers use Point2Float for properties that the effect stores as Vector2Float. Each call
 * casts the value and forwards it to the storage's generic GetValue or SetValue.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Point2FloatAsVector2FloatPropertyConverter
    : EffectPropertyConverter<Point2Float>
{
    private static readonly Point2FloatAsVector2FloatPropertyConverter instance = new();
    public static EffectPropertyConverter<Point2Float> Instance => instance;

    private Point2FloatAsVector2FloatPropertyConverter()
        : base(PropertyType.Vector2Float)
    {
    }

    public override Point2Float GetValue(IProperties storage, int index)
    {
        // Always reads as PropertyType.Vector2Float, the same tag passed to the base constructor,
        // then applies the explicit cast to Point2Float.
        var vec = storage.GetValue<Vector2Float>(index, PropertyType.Vector2Float);
        var result = (Point2Float)vec;
        return result;
    }

    public override void SetValue(IProperties storage, int index, Point2Float value)
    {
        // The cast runs before the write, so storage only ever receives a Vector2Float.
        var vec = (Vector2Float)value;
        storage.SetValue(index, PropertyType.Vector2Float, vec);
    }
}
