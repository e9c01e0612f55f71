/*
 * Builds a DeviceContext4Proxy around an object reference, passing the given proxy options through
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DeviceContext4ProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef is not null and does not
            // implement IDeviceContext4.
            return new DeviceContext4Proxy((IDeviceContext4)objectRef, proxyOptions);
        }
    }
}
