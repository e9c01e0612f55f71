/*
 * Reads an RGB float colour out of an effect property stored as a three-float vector. The one
 * shared instance is built with the native type Vector3. GetValue fetches the vector at the given
 * index and returns it as the colour, with no alpha involved.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class ColorRgb96FloatAsVector3FloatPropertyConverter : EffectPropertyConverter<ColorRgb96Float>
    {
        private static readonly ColorRgb96FloatAsVector3FloatPropertyConverter instance = new();

        public static EffectPropertyConverter<ColorRgb96Float> Instance => instance;

        private ColorRgb96FloatAsVector3FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Vector3)
        {
        }

        public override ColorRgb96Float GetValue(IDeviceEffectProperties storage, int index)
        {
            // Reinterprets the three floats bit for bit, so the stored vector order must match the
            // color's field order.
            return Unsafe.BitCast<Vector3Float, ColorRgb96Float>(storage.GetValue<Vector3Float>(index, DeviceEffectPropertyType.Vector3));
        }
    }
}
