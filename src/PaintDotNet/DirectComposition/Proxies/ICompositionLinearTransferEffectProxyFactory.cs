/*
 * Creates an ICompositionLinearTransferEffectProxy from an object reference cast to
 * ICompositionLinearTransferEffect.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionLinearTransferEffect"/>
internal sealed class ICompositionLinearTransferEffectProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // When the object does not implement ICompositionLinearTransferEffect, this cast throws
        // InvalidCastException before any proxy is constructed.
        return new ICompositionLinearTransferEffectProxy((ICompositionLinearTransferEffect)objectRef, proxyOptions);
    }
}
