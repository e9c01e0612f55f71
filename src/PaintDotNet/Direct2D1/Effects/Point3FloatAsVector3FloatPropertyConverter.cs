/*
 * Presents a Vector3 effect property as a Point3Float. Reads fetch the stored Vector3Float and
 * pass it through an explicit conversion, unlike the reinterpreting two-component converter.
 */
using System.Numerics;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class Point3FloatAsVector3FloatPropertyConverter
        : EffectPropertyConverter<Point3Float>
    {
        private static readonly Point3FloatAsVector3FloatPropertyConverter instance = new Point3FloatAsVector3FloatPropertyConverter();
        public static EffectPropertyConverter<Point3Float> Instance => instance;

        private Point3FloatAsVector3FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Vector3)
        {
        }

        /// <summary>
        /// The cast uses the explicit conversion from Vector3Float to Point3Float.
        /// </summary>
        public override Point3Float GetValue(IDeviceEffectProperties storage, int index)
            => (Point3Float)storage.GetValue<Vector3Float>(index, DeviceEffectPropertyType.Vector3);
    }
}
