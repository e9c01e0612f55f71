using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A converter for values whose stored form is their own bytes: the value is copied to and from
/// the storage as it lies in memory, tagged with the property type given.
/// </summary>
internal abstract class BlitValuePropertyConverter<T>
    : EffectPropertyConverter<T>
    where T : unmanaged
{
    private protected BlitValuePropertyConverter(DeviceEffectPropertyType propertyType)
        : base(propertyType)
    {
    }

    public sealed override T GetValue(IDeviceEffectProperties storage, int index)
    {
        T value = default;
        storage.GetValue(index, this.PropertyType, MemoryMarshal.AsBytes(new Span<T>(ref value)));
        return value;
    }

    public sealed override void SetValue(IDeviceEffectProperties storage, int index, in T value)
    {
        storage.SetValue(index, this.PropertyType, MemoryMarshal.AsBytes(new ReadOnlySpan<T>(in value)));
    }
}
