/*
 * Wraps an object reference in an ISurfaceRefProxy<TPixel>, passing along the given proxy options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering.Proxies
{
    internal sealed class ISurfaceRefProxyFactory<TPixel> : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException unless objectRef is an ISurfaceRef<TPixel> with
            // this same pixel type.
            return new ISurfaceRefProxy<TPixel>((ISurfaceRef<TPixel>)objectRef, proxyOptions);
        }
    }
}
