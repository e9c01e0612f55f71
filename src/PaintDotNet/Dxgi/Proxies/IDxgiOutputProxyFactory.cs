/*
 * Builds an IDxgiOutputProxy by casting the given object reference to IDxgiOutput. A mismatched
 * type makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutputProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiOutputProxy((IDxgiOutput)objectRef, proxyOptions);
    }
}
