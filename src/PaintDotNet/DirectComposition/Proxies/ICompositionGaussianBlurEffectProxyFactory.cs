/*
 * Creates an ICompositionGaussianBlurEffectProxy for an object reference, first casting it to
 * ICompositionGaussianBlurEffect.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionGaussianBlurEffect"/>
internal sealed class ICompositionGaussianBlurEffectProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // An object without that interface makes the cast throw InvalidCastException before any
        // proxy is built.
        return new ICompositionGaussianBlurEffectProxy((ICompositionGaussianBlurEffect)objectRef, proxyOptions);
    }
}
