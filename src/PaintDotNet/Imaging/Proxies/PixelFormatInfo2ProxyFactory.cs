/*
 * Builds a PixelFormatInfo2Proxy around an IObjectRef after casting it to IPixelFormatInfo2; a
 * reference without that interface makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class PixelFormatInfo2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new PixelFormatInfo2Proxy((IPixelFormatInfo2)objectRef, proxyOptions);
    }
}
