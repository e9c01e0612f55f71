using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies;

/// <summary>
/// The proxy of <see cref="IWelsatroDxgiSwapChain"/>: that interface adds no member to
/// <see cref="IPdnDxgiSwapChain"/>, so every call is forwarded by the proxy of the latter.
/// </summary>
internal sealed class IWelsatroDxgiSwapChainProxy
    : IPdnDxgiSwapChainProxy,
      IWelsatroDxgiSwapChain
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IWelsatroDxgiSwapChainProxy(IWelsatroDxgiSwapChain objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }
}
