/*
 * Builds an IEffectDocumentInfoProxy around an object reference, passing the proxy options on
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectDocumentInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IEffectDocumentInfo.
        return new IEffectDocumentInfoProxy((IEffectDocumentInfo)objectRef, proxyOptions);
    }
}
