/*
 * Reads a premultiplied RGBA float colour out of an effect property stored as a four-float vector.
 * The one shared instance is tied to the native Vector4 type. GetValue fetches the vector at the
 * given index and returns it as the colour type.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class ColorPrgba128FloatAsVector4FloatPropertyConverter : EffectPropertyConverter<ColorPrgba128Float>
    {
        private static readonly ColorPrgba128FloatAsVector4FloatPropertyConverter instance = new();

        public static EffectPropertyConverter<ColorPrgba128Float> Instance => instance;

        private ColorPrgba128FloatAsVector4FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Vector4)
        {
        }

        public override ColorPrgba128Float GetValue(IDeviceEffectProperties storage, int index)
        {
            // Reinterprets the four floats in place without conversion, so component order and
            // premultiplication carry over unchanged.
            return Unsafe.BitCast<Vector4Float, ColorPrgba128Float>(storage.GetValue<Vector4Float>(index, DeviceEffectPropertyType.Vector4));
        }
    }
}
