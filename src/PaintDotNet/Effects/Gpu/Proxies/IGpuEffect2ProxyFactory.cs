/*
 * Builds the proxy for IGpuEffect2 references. The incoming IObjectRef is cast first, so a
 * reference of any other type fails with InvalidCastException before any proxy is created.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Effects.Gpu.Proxies
{
    internal sealed class IGpuEffect2ProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions
        )
        {
            return new IGpuEffect2Proxy((IGpuEffect2)objectRef, proxyOptions);
        }
    }
}
