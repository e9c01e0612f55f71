/*
 * Creates IDxgiSurface1Proxy instances: CreateProxy casts the reference to IDxgiSurface1, throwing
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
internal sealed class IDxgiSurface1ProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiSurface1Proxy((IDxgiSurface1)objectRef, proxyOptions);
    }
}
