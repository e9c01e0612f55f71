using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The write half of the converter: the value goes to the storage in the form that GetValue reads
/// back, a Vector4Float tagged as DeviceEffectPropertyType.Vector4.
/// </summary>
internal sealed partial class ColorRgba128FloatAsVector4FloatPropertyConverter
{
    public override void SetValue(IDeviceEffectProperties storage, int index, in ColorRgba128Float value)
    {
        Vector4Float vector = System.Runtime.CompilerServices.Unsafe.BitCast<ColorRgba128Float, Vector4Float>(value);
        storage.SetValue(index, DeviceEffectPropertyType.Vector4, MemoryMarshal.AsBytes(new ReadOnlySpan<Vector4Float>(in vector)));
    }
}
