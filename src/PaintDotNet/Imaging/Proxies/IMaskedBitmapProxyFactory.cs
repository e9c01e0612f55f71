/*
 * Creates IMaskedBitmapProxy instances from an untyped IObjectRef for one pair of content and mask
 * pixel types.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMaskedBitmapProxyFactory<TContent, TMask>
    : ObjectRefProxyFactory
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast succeeds only when the object implements IMaskedBitmap with exactly these
        // TContent and TMask types. Otherwise it throws InvalidCastException.
        return new IMaskedBitmapProxy<TContent, TMask>((IMaskedBitmap<TContent, TMask>)objectRef, proxyOptions);
    }
}
