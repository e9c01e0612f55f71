/*
 * Creates a DxgiSurfaceProxy over the reference cast to IDxgiSurface, passing the options along; a
 * reference of another type makes the cast throw InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class DxgiSurfaceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef? objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiSurfaceProxy((IDxgiSurface)objectRef!, proxyOptions);
        }
    }
}
