/*
 * Creates IGpuEffectEnvironment2Proxy instances from general object references by casting each one
 * to IGpuEffectEnvironment2. The cast throws InvalidCastException for any reference that lacks
 * that interface.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu.Proxies;

internal sealed class IGpuEffectEnvironment2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IGpuEffectEnvironment2Proxy((IGpuEffectEnvironment2)objectRef, proxyOptions);
    }
}
