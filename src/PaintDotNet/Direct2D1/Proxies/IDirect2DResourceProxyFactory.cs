/*
 * Builds an IDirect2DResourceProxy for an object reference; the cast throws InvalidCastException
 * when the object does not implement IDirect2DResource.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDirect2DResourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDirect2DResourceProxy((IDirect2DResource)objectRef, proxyOptions);
    }
}
