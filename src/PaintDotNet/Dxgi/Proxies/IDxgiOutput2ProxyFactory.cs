/*
 * Builds an IDxgiOutput2Proxy by casting the given object reference to IDxgiOutput2. A mismatched
 * type makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutput2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiOutput2Proxy((IDxgiOutput2)objectRef, proxyOptions);
    }
}
