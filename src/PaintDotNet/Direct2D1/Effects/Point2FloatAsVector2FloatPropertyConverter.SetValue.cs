using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The write half of the converter: the value goes to the storage in the form that GetValue reads
/// back, a Vector2Float tagged as DeviceEffectPropertyType.Vector2.
/// </summary>
internal sealed partial class Point2FloatAsVector2FloatPropertyConverter
{
    public override void SetValue(IDeviceEffectProperties storage, int index, in Point2Float value)
    {
        Vector2Float vector = (Vector2Float)value;
        storage.SetValue(index, DeviceEffectPropertyType.Vector2, MemoryMarshal.AsBytes(new ReadOnlySpan<Vector2Float>(in vector)));
    }
}
