/*
 * Builds a Device2 proxy from a generic object reference by casting it first; an object of another
 * type throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;
internal sealed class ID3D11Device2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11Device2Proxy((ID3D11Device2)objectRef, proxyOptions);
    }
}
