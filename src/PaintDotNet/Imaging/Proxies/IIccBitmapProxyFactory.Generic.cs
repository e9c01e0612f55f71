/*
 * Creates IIccBitmapProxy<TPixel> proxies for one fixed TPixel. An objectRef that is not an
 * IIccBitmap<TPixel>, such as a bitmap of another pixel type, fails the cast with
 * InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IIccBitmapProxy<TPixel>((IIccBitmap<TPixel>) objectRef, proxyOptions);
    }
}
