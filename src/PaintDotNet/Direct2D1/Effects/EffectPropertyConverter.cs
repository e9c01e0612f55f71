/*
 * Untyped root of the property converters, pairing the managed source type with the native
 * property type.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects;

internal abstract class EffectPropertyConverter
{
    public abstract Type SourceType { get; }

    public DeviceEffectPropertyType PropertyType { get; }

    private protected EffectPropertyConverter(DeviceEffectPropertyType propertyType)
    {
        PropertyType = propertyType;
    }
}
