using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The write half of the converter: the value goes to the storage in the form that GetValue reads
/// back, a Vector3Float tagged as DeviceEffectPropertyType.Vector3.
/// </summary>
internal sealed partial class Point3FloatAsVector3FloatPropertyConverter
{
    public override void SetValue(IDeviceEffectProperties storage, int index, in Point3Float value)
    {
        Vector3Float vector = (Vector3Float)value;
        storage.SetValue(index, DeviceEffectPropertyType.Vector3, MemoryMarshal.AsBytes(new ReadOnlySpan<Vector3Float>(in vector)));
    }
}
