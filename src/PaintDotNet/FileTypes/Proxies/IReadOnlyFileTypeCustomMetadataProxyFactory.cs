/*
 * Builds a read-only custom-metadata proxy by casting the object reference to
 * IReadOnlyFileTypeCustomMetadata; a reference of another type makes the cast throw
 * InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IReadOnlyFileTypeCustomMetadataProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        => new IReadOnlyFileTypeCustomMetadataProxy((IReadOnlyFileTypeCustomMetadata)objectRef, proxyOptions);
}
