/*
 * Factory that wraps an object reference in an HwndRenderTargetProxy, casting it to the render
 * target interface first.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class HwndRenderTargetProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // An objectRef that is not an IHwndRenderTarget makes this cast throw
        // InvalidCastException.
        return new HwndRenderTargetProxy(
            (IHwndRenderTarget)objectRef,
            proxyOptions);
    }
}
