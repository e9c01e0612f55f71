/*
 * Builds an ICompositionDevice2Proxy for an object reference after casting it to
 * ICompositionDevice2.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionDevice2"/>
internal sealed class ICompositionDevice2ProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if the object does not implement that interface.
        return new ICompositionDevice2Proxy((ICompositionDevice2)objectRef, proxyOptions);
    }
}
