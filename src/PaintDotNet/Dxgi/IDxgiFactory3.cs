using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiFactory3Proxy.cs.
internal interface IDxgiFactory3
    : IDxgiFactory2, IDxgiFactory1, IDxgiFactory, IDxgiObject, IInternalImpl
{
}
