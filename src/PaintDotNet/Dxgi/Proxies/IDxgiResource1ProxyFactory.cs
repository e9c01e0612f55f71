/*
 * Creates IDxgiResource1Proxy instances: CreateProxy casts the reference to IDxgiResource1,
 * throwing InvalidCastException if it lacks that interface, and hands it and the options to the
 * constructor.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class IDxgiResource1ProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiResource1Proxy((IDxgiResource1)objectRef, proxyOptions);
    }
}
