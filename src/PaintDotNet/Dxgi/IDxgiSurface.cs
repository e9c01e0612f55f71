using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiSurfaceProxy.cs.
public interface IDxgiSurface
    : IDxgiDeviceSubObject, IDxgiObject, IInternalImpl
{
    internal DxgiSurfaceDescription Description { get; }
}
