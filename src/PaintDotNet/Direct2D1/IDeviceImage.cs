using System;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IDeviceImageProxy.cs.
public interface IDeviceImage
    : IFactoryProperty, IInternalImpl, IDirect2DResource
{
}
