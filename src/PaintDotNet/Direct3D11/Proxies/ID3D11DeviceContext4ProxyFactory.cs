/*
 * Creates device-context proxies by casting the given object reference to ID3D11DeviceContext4 and
 * wrapping it in ID3D11DeviceContext4Proxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11DeviceContext4ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new ID3D11DeviceContext4Proxy((ID3D11DeviceContext4)objectRef, proxyOptions);
}
