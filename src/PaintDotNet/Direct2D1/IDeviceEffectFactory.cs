/*
 * Declares a factory that creates a Direct2D effect from its DeviceEffectID.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

public unsafe interface IDeviceEffectFactory
    : IObjectRef,
      IInternalImpl
{
    IDeviceEffect CreateEffect(in DeviceEffectID effectID);
}
