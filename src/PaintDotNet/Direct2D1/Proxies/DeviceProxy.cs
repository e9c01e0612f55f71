/*
 * Adapts IDevice refs to the proxy layer. DeviceProxyFactory casts the IObjectRef and builds a
 * DeviceProxy. That proxy forwards the texture-memory limit, resource clearing, context creation
 * and Factory to InnerRef from the ObjectRefProxy base, keeping no state of its own.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DeviceProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException if the ref is not an IDevice; proxyOptions goes to the
            // base unchanged.
            return new DeviceProxy((IDevice)objectRef, proxyOptions);
        }
    }

    public class DeviceProxy
        : ObjectRefProxy<IDevice>,
        IDevice
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public DeviceProxy(IDevice objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <inheritdoc/>
        public long MaximumTextureMemory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.MaximumTextureMemory;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                // The limit is a long, so byte counts above int.MaxValue fit. The value is stored
                // only on the inner device, so a get right afterwards reads back what the device
                // reports.
                InnerRef.MaximumTextureMemory = value;
            }
        }

        /// <inheritdoc cref="IDevice.ClearResources(int)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void ClearResources(int millisecondsSinceUse = 0)
        {
            // Omitting the argument forwards 0; the proxy does not check for negative values.
            InnerRef.ClearResources(millisecondsSinceUse);
        }

        /// <inheritdoc cref="IDevice.CreateDeviceContext(DeviceContextOptions)"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDeviceContext CreateDeviceContext(DeviceContextOptions options = DeviceContextOptions.EnableMultithreadedOptimizations)
        {
            // The default here is EnableMultithreadedOptimizations, so a bare call on DeviceProxy
            // requests that option. The context comes back exactly as the inner device made it.
            return InnerRef.CreateDeviceContext(options);
        }

        /// <inheritdoc/>
        public IDirect2DFactory1 Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Factory;
            }
        }

        /// <inheritdoc/>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IFactoryProperty)InnerRef).Factory;
            }
        }
    }
}
