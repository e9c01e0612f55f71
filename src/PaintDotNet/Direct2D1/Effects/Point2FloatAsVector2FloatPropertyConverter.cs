/*
 * Presents a Vector2 effect property as a Point2Float. Reads fetch the stored Vector2Float and
 * reinterpret it in place rather than converting it field by field. A single shared instance is
 * tagged Vector2 through the private constructor.
 */
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class Point2FloatAsVector2FloatPropertyConverter
        : EffectPropertyConverter<Point2Float>
    {
        private static readonly Point2FloatAsVector2FloatPropertyConverter instance = new Point2FloatAsVector2FloatPropertyConverter();
        public static EffectPropertyConverter<Point2Float> Instance => instance;

        private Point2FloatAsVector2FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Vector2)
        {
        }

        public override Point2Float GetValue(IDeviceEffectProperties storage, int index)
        {
            Vector2Float value = storage.GetValue<Vector2Float>(index, DeviceEffectPropertyType.Vector2);
            // Reinterprets the two-float vector as a point, so X and Y keep their positions; for
            // example (3, 4) reads back as the point (3, 4).
            return Safe.As<Vector2Float, Point2Float>(ref value);
        }
    }
}
