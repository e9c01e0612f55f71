/*
 * Creates a DxgiFactory1Proxy around the reference cast to IDxgiFactory1; a reference of another
 * type makes the cast throw InvalidCastException, and null passes through as null.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class DxgiFactory1ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef? objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiFactory1Proxy((IDxgiFactory1)objectRef!, proxyOptions);
        }
    }
}
