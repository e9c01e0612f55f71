/*
 * Creates an ICompositionEffectProxy from an object reference cast to ICompositionEffect.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionEffect"/>
internal sealed class ICompositionEffectProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // If the object does not implement ICompositionEffect, the cast throws
        // InvalidCastException.
        return new ICompositionEffectProxy((ICompositionEffect)objectRef, proxyOptions);
    }
}
