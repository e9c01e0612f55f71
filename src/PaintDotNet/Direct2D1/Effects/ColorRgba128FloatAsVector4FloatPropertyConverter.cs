/*
 * Reads a straight-alpha RGBA float colour from an effect property held as a four-float vector.
 * The private constructor leaves Instance as the only object, tied to the native Vector4 type, and
 * GetValue turns the stored vector at the index into the colour.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class ColorRgba128FloatAsVector4FloatPropertyConverter : EffectPropertyConverter<ColorRgba128Float>
    {
        private static readonly ColorRgba128FloatAsVector4FloatPropertyConverter instance = new();

        public static EffectPropertyConverter<ColorRgba128Float> Instance => instance;

        private ColorRgba128FloatAsVector4FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Vector4)
        {
        }

        public override ColorRgba128Float GetValue(IDeviceEffectProperties storage, int index)
        {
            // Reinterprets the four floats bit for bit; values are stored straight alpha, not
            // premultiplied.
            return Unsafe.BitCast<Vector4Float, ColorRgba128Float>(storage.GetValue<Vector4Float>(index, DeviceEffectPropertyType.Vector4));
        }
    }
}
