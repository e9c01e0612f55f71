/*
 * Builds an IDxgiOutput1Proxy by casting the given object reference to IDxgiOutput1. A mismatched
 * type makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutput1ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiOutput1Proxy((IDxgiOutput1)objectRef, proxyOptions);
    }
}
