/*
 * Creates the proxy for device-context-3 references: CreateProxy casts the incoming IObjectRef to
 * ID3D11DeviceContext3 and wraps it with the given options.
 */
using PaintDotNet.ComponentModel;
#pragma warning disable IDE0079 // Remove unnecessary suppression
#pragma warning disable IDE0005 // Using directive is unnecessary.
#pragma warning disable IDE0055 // Fix formatting
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11DeviceContext3ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // A reference of any other type makes this cast throw InvalidCastException.
        return new ID3D11DeviceContext3Proxy((ID3D11DeviceContext3)objectRef, proxyOptions);
    }
}
