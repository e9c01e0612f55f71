/*
 * Creates the typed layer proxy for TPixel layers; the cast to IFileTypeLayer<TPixel> throws
 * InvalidCastException for any other kind of object.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeLayerProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeLayerProxy<TPixel>((IFileTypeLayer<TPixel>)objectRef, proxyOptions);
        }
    }
}
