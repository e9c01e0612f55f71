/*
 * Creates an untyped IIccBitmapProxy. An objectRef without IIccBitmap fails the cast with
 * InvalidCastException before any proxy exists.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IIccBitmapProxy((IIccBitmap) objectRef, proxyOptions);
    }
}
