using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiSurface2Proxy.cs.
public interface IDxgiSurface2
    : IDxgiSurface, IDxgiDeviceSubObject, IDxgiObject, IInternalImpl, IDxgiSurface1
{
}
