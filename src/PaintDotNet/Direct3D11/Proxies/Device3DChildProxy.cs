/*
 * Implements IDevice3DChild by forwarding each member to the wrapped reference that ObjectRefProxy
 * exposes as InnerRef. The constructor passes the reference and proxy options straight to the
 * base.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Dxgi;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    public class Device3DChildProxy
        : ObjectRefProxy<IDevice3DChild>,
        IDevice3DChild
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Device3DChildProxy(
            IDevice3DChild objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(
                objectRef,
                proxyOptions)
        {
        }

        /// <summary>
        /// The inner reference's device is returned directly, without wrapping it in a proxy here.
        /// </summary>
        public IDevice3D Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Device;
        }
    }
}
