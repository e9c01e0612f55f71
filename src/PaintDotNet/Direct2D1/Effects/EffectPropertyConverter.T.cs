/*
 * Typed converter base: subclasses read and write a T at a property index in effect storage.
 * SourceType reports T, and the native property type is passed to the untyped base.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects;

internal abstract unsafe class EffectPropertyConverter<T> : EffectPropertyConverter
{
    public abstract T GetValue(IDeviceEffectProperties storage, int index);

    public abstract void SetValue(IDeviceEffectProperties storage, int index, in T value);

    public override Type SourceType => typeof(T);

    private protected EffectPropertyConverter(DeviceEffectPropertyType propertyType)
        : base(propertyType)
    {
    }
}
