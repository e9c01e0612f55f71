/*
 * CreateProxy casts a general IObjectRef to IDxgiFactory6, which throws InvalidCastException for
 * other objects, and then wraps it in an IDxgiFactory6Proxy with the given options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiFactory6ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IDxgiFactory6Proxy((IDxgiFactory6)objectRef, proxyOptions);
        }
    }
}
