/*
 * Creates IDxgiSwapChainProxy instances: CreateProxy casts the reference to IDxgiSwapChain,
 * throwing InvalidCastException if it lacks that interface, and passes the options through
 * unchanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class IDxgiSwapChainProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiSwapChainProxy((IDxgiSwapChain)objectRef, proxyOptions);
    }
}
