/*
 * Makes proxies for IDeviceContext2 objects; the cast throws InvalidCastException when objectRef
 * does not implement IDeviceContext2.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DeviceContext2ProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
            => new DeviceContext2Proxy((IDeviceContext2)objectRef, proxyOptions);
    }
}
