using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiResource1Proxy.cs.
public interface IDxgiResource1
    : IDxgiDeviceSubObject, IDxgiObject, IInternalImpl, IDxgiResource
{
}
