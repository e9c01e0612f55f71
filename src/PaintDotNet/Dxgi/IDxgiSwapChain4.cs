using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by ProxyObjectRefs.g.cs.
public interface IDxgiSwapChain4
    : IDxgiSwapChain3, IDxgiSwapChain2, IDxgiSwapChain1, IDxgiSwapChain, IDxgiDeviceSubObject, IDxgiObject, IInternalImpl
{
}
