using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiResourceProxy.cs.
public interface IDxgiResource
    : IDxgiDeviceSubObject, IDxgiObject, IInternalImpl
{
}
