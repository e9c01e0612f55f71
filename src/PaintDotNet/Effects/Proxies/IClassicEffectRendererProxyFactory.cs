using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

/// <summary>
/// Builds an IClassicEffectRendererProxy around an object reference, passing the proxy options on
/// unchanged.
/// </summary>
internal sealed class IClassicEffectRendererProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IClassicEffectRenderer.
        return new IClassicEffectRendererProxy((IClassicEffectRenderer)objectRef, proxyOptions);
    }
}
