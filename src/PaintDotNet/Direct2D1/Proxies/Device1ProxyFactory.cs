/*
 * Builds a Device1Proxy by casting the IObjectRef to IDevice1; a ref of any other type makes the
 * cast throw InvalidCastException.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class Device1ProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new Device1Proxy((IDevice1)objectRef, proxyOptions);
        }
    }
}
