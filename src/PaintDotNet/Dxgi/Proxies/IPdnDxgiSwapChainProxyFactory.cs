using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IPdnDxgiSwapChainProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// Builds the proxy used when a reference is requested for the IPdnDxgiSwapChain
    /// interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IPdnDxgiSwapChainProxy((IPdnDxgiSwapChain)objectRef, proxyOptions);
}
