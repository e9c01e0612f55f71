/*
 * Singleton converter that stores DeviceEffectID values in ClassID-typed effect properties, using
 * the blit-based read and write of its base class.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed unsafe class EffectIDAsClassIDPropertyConverter
    : BlitValuePropertyConverter<DeviceEffectID>
{
    public static EffectIDAsClassIDPropertyConverter Instance => EffectIDAsClassIDPropertyConverter.instance;

    /// <summary>
    /// The constructor is private, so the static Instance is the only object of this type.
    /// </summary>
    private EffectIDAsClassIDPropertyConverter()
        : base(propertyType: DeviceEffectPropertyType.ClassID)
    {
    }

    private static readonly EffectIDAsClassIDPropertyConverter instance = new();
}
