/*
 * Builds ISurfaceRefWindowProxy instances for one pixel type; CreateProxy casts the incoming
 * IObjectRef to ISurfaceRefWindow<TPixel>, so any other object type throws InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering.Proxies
{
    internal sealed class ISurfaceRefWindowProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ISurfaceRefWindowProxy<TPixel>((ISurfaceRefWindow<TPixel>)objectRef, proxyOptions);
        }
    }
}
