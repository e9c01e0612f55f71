/*
 * Builds proxies for surface references: CreateProxy casts the incoming reference to
 * ISurfaceRef<TPixel> and wraps it with the given options, so any other kind of reference throws
 * InvalidCastException.
 */
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering.Proxies
{
    internal sealed class SurfaceRefProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new SurfaceRefProxy<TPixel>((ISurfaceRef<TPixel>)objectRef, proxyOptions);
        }
    }
}
