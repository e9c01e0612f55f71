/*
 * Builds proxies for device-context object references by casting each reference to IDeviceContext5
 * and handing it, with the given options, to a new DeviceContext5Proxy.
 */
#pragma warning disable format
#pragma warning disable SA1649 // File name should match first type name


#pragma warning restore SA1649 // File name should match first type name
#pragma warning restore format

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DeviceContext5ProxyFactory
        : ComponentModel.ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // A non-null reference that does not implement IDeviceContext5 makes this cast throw
            // InvalidCastException.
            return new DeviceContext5Proxy((IDeviceContext5)objectRef, proxyOptions);
        }
    }
}
