/*
 * Singleton converter that reads and writes float properties as the native Float property type,
 * using its base class's blit conversion.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects;
internal sealed unsafe class FloatPropertyConverter
    : BlitValuePropertyConverter<float>
{
    public static FloatPropertyConverter Instance => FloatPropertyConverter.instance;

    private FloatPropertyConverter()
        : base(propertyType: DeviceEffectPropertyType.Float)
    {
    }

    private static readonly FloatPropertyConverter instance = new();
}
