/*
 * Creates a DxgiFactory3Proxy for the reference cast to IDxgiFactory3; a reference of another type
 * throws InvalidCastException at the cast, while null is passed on as null.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class DxgiFactory3ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef? objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiFactory3Proxy((IDxgiFactory3)objectRef!, proxyOptions);
        }
    }
}
