using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiFactory7Proxy.cs.
internal interface IDxgiFactory7
    : IDxgiFactory6, IDxgiFactory5, IDxgiFactory4, IDxgiFactory2, IDxgiFactory1, IDxgiFactory, IDxgiObject, IInternalImpl
{
}
