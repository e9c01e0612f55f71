/*
 * Builds an ILockedBitmapProxy from objectRef cast to ILockedBitmap. An object lacking that
 * interface fails the cast with InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ILockedBitmapProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ILockedBitmapProxy((ILockedBitmap) objectRef, proxyOptions);
    }
}
