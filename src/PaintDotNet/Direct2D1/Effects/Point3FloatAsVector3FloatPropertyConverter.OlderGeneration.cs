/*
 * Lets callers use Point3Float for properties that the effect stores as Vector3Float, casting on
 * every get and set.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Point3FloatAsVector3FloatPropertyConverter
    : EffectPropertyConverter<Point3Float>
{
    private static readonly Point3FloatAsVector3FloatPropertyConverter instance = new();
    public static EffectPropertyConverter<Point3Float> Instance => instance;

    private Point3FloatAsVector3FloatPropertyConverter()
        : base(PropertyType.Vector3Float)
    {
    }

    public override Point3Float GetValue(IProperties storage, int index)
    {
        // Always reads as PropertyType.Vector3Float, matching the constructor's tag, then casts to
        // Point3Float.
        var vec = storage.GetValue<Vector3Float>(index, PropertyType.Vector3Float);
        var result = (Point3Float)vec;
        return result;
    }

    public override void SetValue(IProperties storage, int index, Point3Float value)
    {
        // The value is cast to Vector3Float before it is written under the same tag.
        var vec = (Vector3Float)value;
        storage.SetValue(index, PropertyType.Vector3Float, vec);
    }
}
