/*
 * Builds an IImageSourceFromBitmapProxy for a reference; a reference that does not implement
 * IImageSourceFromBitmap makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IImageSourceFromBitmapProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IImageSourceFromBitmapProxy((IImageSourceFromBitmap)objectRef, proxyOptions);
    }
}
