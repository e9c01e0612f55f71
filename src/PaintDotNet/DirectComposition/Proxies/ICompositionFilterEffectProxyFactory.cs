/*
 * Builds an ICompositionFilterEffectProxy for an object reference after casting it to
 * ICompositionFilterEffect.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionFilterEffect"/>
internal sealed class ICompositionFilterEffectProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the object lacks ICompositionFilterEffect.
        return new ICompositionFilterEffectProxy((ICompositionFilterEffect)objectRef, proxyOptions);
    }
}
