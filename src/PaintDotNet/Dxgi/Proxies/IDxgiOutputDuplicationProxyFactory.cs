/*
 * Creates IDxgiOutputDuplicationProxy instances by casting the incoming reference to
 * IDxgiOutputDuplication, which throws InvalidCastException if it lacks that interface, and
 * passing the options through.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class IDxgiOutputDuplicationProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiOutputDuplicationProxy((IDxgiOutputDuplication)objectRef, proxyOptions);
    }
}
