using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IWelsatroDxgiSwapChainProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// Builds the proxy used when a reference is requested for the IWelsatroDxgiSwapChain
    /// interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IWelsatroDxgiSwapChainProxy((IWelsatroDxgiSwapChain)objectRef, proxyOptions);
}
