/*
 * Adds the current back buffer index and color space handling: checking support stays internal
 * while setting a color space is public.
 */
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by ProxyObjectRefs.g.cs.
public interface IDxgiSwapChain3
    : IDxgiSwapChain2, IDxgiSwapChain1, IDxgiSwapChain, IDxgiDeviceSubObject, IDxgiObject, IInternalImpl
{
    int CurrentBackBufferIndex { get; }

    internal DxgiSwapChainColorSpaceSupportFlags CheckColorSpaceSupport(DxgiColorSpace colorSpace);

    void SetColorSpace(DxgiColorSpace colorSpace);
}
