/*
 * Wraps a device-image reference in a proxy that forwards to the wrapped object. The factory casts
 * the incoming reference to IDeviceImage and builds the proxy. The proxy answers both Factory
 * properties from the inner object.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DeviceImageProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when the reference is not an IDeviceImage, so
            // this factory must only receive matching references.
            return new DeviceImageProxy((IDeviceImage)objectRef, proxyOptions);
        }
    }

    public class DeviceImageProxy
        : ObjectRefProxy<IDeviceImage>,
          IDeviceImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceImageProxy(IDeviceImage objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDirect2DFactory1)InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }
    }
}
