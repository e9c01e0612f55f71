/*
 * Builds ICompositeBitmapSourceProxy<TPixel>. The object reference must implement
 * ICompositeBitmapSource<TPixel> with the same TPixel, or the cast throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ICompositeBitmapSourceProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions) =>
        new ICompositeBitmapSourceProxy<TPixel>((ICompositeBitmapSource<TPixel>)objectRef, proxyOptions);
}
