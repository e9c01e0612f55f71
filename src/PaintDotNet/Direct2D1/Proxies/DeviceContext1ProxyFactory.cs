/*
 * Builds a DeviceContext1Proxy around an object reference by casting it to IDeviceContext1, so any
 * other kind of reference throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DeviceContext1ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new DeviceContext1Proxy((IDeviceContext1)objectRef, proxyOptions);
    }
}
