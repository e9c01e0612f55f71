/*
 * Pairs a device effect with a typed properties object, whose type must have a parameterless
 * constructor.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects
{
    internal interface IDeviceEffect<TProperties>
        : IDeviceEffect,
          IDeviceEffectProperties
        where TProperties : DeviceEffectProperties, new()
    {
        TProperties Properties { get; }
    }
}
