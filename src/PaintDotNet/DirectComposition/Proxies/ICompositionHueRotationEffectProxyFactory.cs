/*
 * Builds an ICompositionHueRotationEffectProxy for an object reference by casting it to
 * ICompositionHueRotationEffect.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionHueRotationEffect"/>
internal sealed class ICompositionHueRotationEffectProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if the object does not implement that interface.
        return new ICompositionHueRotationEffectProxy((ICompositionHueRotationEffect)objectRef, proxyOptions);
    }
}
