/*
 * Creates the IDxgiFactory proxy from a general IObjectRef by casting it first, so a non-null
 * object that does not implement IDxgiFactory throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiFactoryProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiFactoryProxy((IDxgiFactory)objectRef, proxyOptions);
    }
}
