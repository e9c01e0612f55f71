/*
 * Creates IIccBitmapSourceProxy<TPixel> proxies for one fixed TPixel. An objectRef that is not an
 * IIccBitmapSource<TPixel> fails the cast with InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapSourceProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IIccBitmapSourceProxy<TPixel>((IIccBitmapSource<TPixel>) objectRef, proxyOptions);
    }
}
