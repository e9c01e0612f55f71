/*
 * Builds an IDxgiFactory7Proxy by casting the given object reference to IDxgiFactory7. A
 * mismatched type makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiFactory7ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiFactory7Proxy((IDxgiFactory7)objectRef, proxyOptions);
    }
}
