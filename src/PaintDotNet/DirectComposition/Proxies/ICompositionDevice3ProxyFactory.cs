/*
 * Produces an ICompositionDevice3Proxy from an object reference by casting it to
 * ICompositionDevice3.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionDevice3"/>
internal sealed class ICompositionDevice3ProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // An object lacking that interface makes the cast throw InvalidCastException.
        return new ICompositionDevice3Proxy((ICompositionDevice3)objectRef, proxyOptions);
    }
}
