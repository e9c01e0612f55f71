/*
 * Creates IDxgiOutput6Proxy instances: CreateProxy casts the incoming reference to IDxgiOutput6,
 * which throws InvalidCastException if it lacks that interface, and passes it with the options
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
internal sealed class IDxgiOutput6ProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiOutput6Proxy((IDxgiOutput6)objectRef, proxyOptions);
    }
}
