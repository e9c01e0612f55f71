/*
 * Builds the generic IBlendBitmapSourceProxy<TPixel>. The object reference must implement
 * IBlendBitmapSource<TPixel> for this same TPixel, or the cast throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBlendBitmapSourceProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions) =>
        new IBlendBitmapSourceProxy<TPixel>((IBlendBitmapSource<TPixel>)objectRef, proxyOptions);
}
