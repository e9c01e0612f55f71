using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiDevice2Proxy.cs.
internal interface IDxgiDevice2
    : IDxgiDevice, IDxgiObject, IInternalImpl, IDxgiDevice1
{
}
