/*
 * Builds an IEffectDocumentMetadataProxy around an object reference, passing the proxy options on
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectDocumentMetadataProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IEffectDocumentMetadata.
        return new IEffectDocumentMetadataProxy((IEffectDocumentMetadata)objectRef, proxyOptions);
    }
}
