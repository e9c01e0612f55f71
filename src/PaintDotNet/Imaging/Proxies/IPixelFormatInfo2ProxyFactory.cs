/*
 * Builds an IPixelFormatInfo2Proxy around an object ref. The cast throws InvalidCastException when
 * objectRef does not implement IPixelFormatInfo2.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IPixelFormatInfo2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IPixelFormatInfo2Proxy((IPixelFormatInfo2)objectRef, proxyOptions);
    }
}
