/*
 * Builds an IDxgiOutput3Proxy by casting the given object reference to IDxgiOutput3. A mismatched
 * type makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutput3ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiOutput3Proxy((IDxgiOutput3)objectRef, proxyOptions);
    }
}
