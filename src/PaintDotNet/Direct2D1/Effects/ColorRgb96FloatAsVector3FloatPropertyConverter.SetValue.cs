using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The write half of the converter: the value goes to the storage in the form that GetValue reads
/// back, a Vector3Float tagged as DeviceEffectPropertyType.Vector3.
/// </summary>
internal sealed partial class ColorRgb96FloatAsVector3FloatPropertyConverter
{
    public override void SetValue(IDeviceEffectProperties storage, int index, in ColorRgb96Float value)
    {
        Vector3Float vector = System.Runtime.CompilerServices.Unsafe.BitCast<ColorRgb96Float, Vector3Float>(value);
        storage.SetValue(index, DeviceEffectPropertyType.Vector3, MemoryMarshal.AsBytes(new ReadOnlySpan<Vector3Float>(in vector)));
    }
}
