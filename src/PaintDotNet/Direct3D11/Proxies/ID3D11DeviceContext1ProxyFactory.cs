/*
 * Builds an ID3D11DeviceContext1Proxy; the cast throws InvalidCastException when a non-null
 * reference does not implement ID3D11DeviceContext1.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11DeviceContext1ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11DeviceContext1Proxy((ID3D11DeviceContext1)objectRef, proxyOptions);
    }
}
