using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiDevice1Proxy.cs.
internal interface IDxgiDevice1
    : IDxgiDevice, IDxgiObject, IInternalImpl
{
}
