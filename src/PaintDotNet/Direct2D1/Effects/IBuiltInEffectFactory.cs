/*
 * Declares a factory that creates a device effect for a given effect ID.
 */
#pragma warning disable CA1822

namespace PaintDotNet.Direct2D1.Effects
{
    internal interface IBuiltInEffectFactory
    {
        IDeviceEffect CreateEffect(IDeviceEffectFactory factory, in DeviceEffectID effectID);
    }
}
