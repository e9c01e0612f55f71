/*
 * Creates typed ITileCachedMaskedBitmapSourceProxy instances from an untyped IObjectRef.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ITileCachedMaskedBitmapSourceProxyFactory<TContent, TMask>
    : ObjectRefProxyFactory
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast succeeds only when the object implements ITileCachedMaskedBitmapSource with
        // these exact content and mask types. Otherwise it throws InvalidCastException.
        return new ITileCachedMaskedBitmapSourceProxy<TContent, TMask>((ITileCachedMaskedBitmapSource<TContent, TMask>)objectRef, proxyOptions);
    }
}
