/*
 * Creates typed IMaskedBitmapSourceProxy instances from an untyped IObjectRef.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMaskedBitmapSourceProxyFactory<TContent, TMask>
    : ObjectRefProxyFactory
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast needs the object's content and mask pixel types to match this factory's type
        // arguments exactly. Otherwise it throws InvalidCastException.
        return new IMaskedBitmapSourceProxy<TContent, TMask>((IMaskedBitmapSource<TContent, TMask>)objectRef, proxyOptions);
    }
}
