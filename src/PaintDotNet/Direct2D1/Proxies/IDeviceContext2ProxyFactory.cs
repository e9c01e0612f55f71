/*
 * Creates the proxy wrapper for object references that implement IDeviceContext2.
 */
namespace PaintDotNet.Direct2D1.Proxies;

using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

internal sealed class IDeviceContext2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the reference does not implement
        // IDeviceContext2.
        return new IDeviceContext2Proxy((IDeviceContext2)objectRef, proxyOptions);
    }
}
