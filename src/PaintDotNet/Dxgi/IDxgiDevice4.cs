using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiDevice4Proxy.cs.
internal interface IDxgiDevice4
    : IDxgiDevice3, IDxgiDevice, IDxgiObject, IInternalImpl
{
}
