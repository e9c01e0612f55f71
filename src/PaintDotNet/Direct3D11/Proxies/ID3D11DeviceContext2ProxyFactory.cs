/*
 * Builds an ID3D11DeviceContext2Proxy; a non-null reference that does not implement
 * ID3D11DeviceContext2 fails the cast with InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11DeviceContext2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11DeviceContext2Proxy((ID3D11DeviceContext2)objectRef, proxyOptions);
    }
}
