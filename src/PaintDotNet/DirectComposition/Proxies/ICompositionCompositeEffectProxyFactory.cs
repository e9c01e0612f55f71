/*
 * Builds an ICompositionCompositeEffectProxy from an incoming reference, cast to
 * ICompositionCompositeEffect.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionCompositeEffectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionCompositeEffectProxy((ICompositionCompositeEffect)objectRef, proxyOptions);
    }
}
