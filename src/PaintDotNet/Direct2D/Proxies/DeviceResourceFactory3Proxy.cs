using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// IDeviceResourceFactory3 adds no member to IDeviceResourceFactory2, so this proxy forwards
    /// through DeviceResourceFactory2Proxy; DeviceResourceFactory3ProxyFactory creates it.
    /// </summary>
    public class DeviceResourceFactory3Proxy
        : DeviceResourceFactory2Proxy,
          IDeviceResourceFactory3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceResourceFactory3Proxy(IDeviceResourceFactory3 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    }
}
