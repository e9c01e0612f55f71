/*
 * Builds an IDirect2DMultithreadProxy for an object reference; the cast throws
 * InvalidCastException when the object does not implement IDirect2DMultithread.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDirect2DMultithreadProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDirect2DMultithreadProxy((IDirect2DMultithread)objectRef, proxyOptions);
    }
}
