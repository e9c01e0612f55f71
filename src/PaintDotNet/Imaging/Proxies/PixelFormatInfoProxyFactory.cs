/*
 * Casts an IObjectRef to IPixelFormatInfo and wraps it in a PixelFormatInfoProxy, returned as
 * ObjectRefProxy; a mismatched reference makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class PixelFormatInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new PixelFormatInfoProxy((IPixelFormatInfo)objectRef, proxyOptions);
    }
}
