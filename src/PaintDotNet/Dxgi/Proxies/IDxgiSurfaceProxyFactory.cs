/*
 * Creates IDxgiSurfaceProxy instances: CreateProxy casts the reference to IDxgiSurface, throwing
 * InvalidCastException if it lacks that interface, and passes the options through unchanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class IDxgiSurfaceProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiSurfaceProxy((IDxgiSurface)objectRef, proxyOptions);
    }
}
