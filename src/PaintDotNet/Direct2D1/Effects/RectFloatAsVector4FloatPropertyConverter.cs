using PaintDotNet.Rendering;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Stores a rectangle as a four-float vector of its edges: left, top, right, bottom (the form of
/// the crop and tile effects' rect property).
/// </summary>
internal sealed class RectFloatAsVector4FloatPropertyConverter
    : EffectPropertyConverter<RectFloat>
{
    public static EffectPropertyConverter<RectFloat> Instance => instance;

    private static readonly RectFloatAsVector4FloatPropertyConverter instance = new();

    private RectFloatAsVector4FloatPropertyConverter()
        : base(DeviceEffectPropertyType.Vector4)
    {
    }

    public override RectFloat GetValue(IDeviceEffectProperties storage, int index)
    {
        Vector4Float vector4 = storage.GetValue<Vector4Float>(index, DeviceEffectPropertyType.Vector4);
        // The edges are combined in double, then narrowed back to float.
        RectDouble rect = RectDouble.FromEdges(vector4.X, vector4.Y, vector4.Z, vector4.W);
        return (RectFloat)rect;
    }

    public override void SetValue(IDeviceEffectProperties storage, int index, in RectFloat value)
    {
        // Widens to double to read the edges, then narrows each edge back to float for storage.
        RectDouble rect = (RectDouble)value;
        Vector4Float vector4 = (Vector4Float)new Vector4Double(rect.Left, rect.Top, rect.Right, rect.Bottom);
        storage.SetValue(index, DeviceEffectPropertyType.Vector4, MemoryMarshal.AsBytes(new ReadOnlySpan<Vector4Float>(in vector4)));
    }
}
