/*
 * Builds an ICompositionEffectGroupProxy for an object reference by casting it to
 * ICompositionEffectGroup.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionEffectGroup"/>
internal sealed class ICompositionEffectGroupProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException for objects that lack that interface, before any
        // proxy is built.
        return new ICompositionEffectGroupProxy((ICompositionEffectGroup)objectRef, proxyOptions);
    }
}
