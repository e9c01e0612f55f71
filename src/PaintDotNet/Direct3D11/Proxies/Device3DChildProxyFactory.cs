/*
 * Builds a Device3DChildProxy around an IObjectRef. The cast to IDevice3DChild throws
 * InvalidCastException when the object does not implement that interface, before any proxy exists.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class Device3DChildProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Device3DChildProxy(
                (IDevice3DChild)objectRef,
                proxyOptions);
        }
    }
}
