/*
 * Builds an IGpuEffectProxy for a reference by casting it to IGpuEffect first. A reference of
 * another type throws InvalidCastException, and no proxy is created.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Effects.Gpu.Proxies
{
    internal sealed class IGpuEffectProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions
        )
        {
            return new IGpuEffectProxy((IGpuEffect)objectRef, proxyOptions);
        }
    }
}
