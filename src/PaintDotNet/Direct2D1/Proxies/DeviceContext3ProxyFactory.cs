/*
 * Wraps a generic object reference in a device-context proxy by casting it to IDeviceContext3 and
 * passing along the proxy options.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DeviceContext3ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IDeviceContext3.
            return new DeviceContext3Proxy((IDeviceContext3)objectRef, proxyOptions);
        }
    }
}
