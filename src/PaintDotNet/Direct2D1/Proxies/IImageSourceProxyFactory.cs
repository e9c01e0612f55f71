/*
 * Creates an IImageSourceProxy for a reference; a non-IImageSource reference makes the cast throw
 * InvalidCastException, and a disposed one fails the proxy constructor's check.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IImageSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IImageSourceProxy((IImageSource)objectRef, proxyOptions);
    }
}
