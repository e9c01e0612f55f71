/*
 * Builds an IEffectEnvironmentProxy around an object reference, passing the proxy options on
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectEnvironmentProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IEffectEnvironment.
        return new IEffectEnvironmentProxy((IEffectEnvironment)objectRef, proxyOptions);
    }
}
