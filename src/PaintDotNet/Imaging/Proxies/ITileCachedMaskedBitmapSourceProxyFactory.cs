/*
 * Creates non-generic ITileCachedMaskedBitmapSourceProxy instances from an untyped IObjectRef.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ITileCachedMaskedBitmapSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if the object does not implement
        // ITileCachedMaskedBitmapSource.
        return new ITileCachedMaskedBitmapSourceProxy((ITileCachedMaskedBitmapSource)objectRef, proxyOptions);
    }
}
