/*
 * Creates a DxgiFactory4Proxy over the reference cast to IDxgiFactory4; the cast throws
 * InvalidCastException for another type and leaves null as null.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class DxgiFactory4ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef? objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiFactory4Proxy((IDxgiFactory4)objectRef!, proxyOptions);
        }
    }
}
