/*
 * Implements IDevice3DContext as a thin forwarding layer over the wrapped reference held by
 * ObjectRefProxy as InnerRef. Each method and the Device property call the inner object directly.
 * Results and exceptions come from that object unchanged.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    public class Device3DContextProxy
        : ObjectRefProxy<IDevice3DContext>,
        IDevice3DContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Device3DContextProxy(
            IDevice3DContext objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(
                objectRef,
                proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearState()
        {
            // The call is made on the inner context at once, with no state kept in the proxy.
            InnerRef.ClearState();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush()
        {
            InnerRef.Flush();
        }

        /// <summary>
        /// The inner context's device is returned as-is, not wrapped in a proxy by this class.
        /// </summary>
        public IDevice3D Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Device;
        }
    }
}
