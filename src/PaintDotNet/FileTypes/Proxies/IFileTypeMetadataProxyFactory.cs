/*
 * Creates an IFileTypeMetadataProxy by casting an object reference to IFileTypeMetadata.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// Any reference that is not an IFileTypeMetadata throws InvalidCastException at the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeMetadataProxy((IFileTypeMetadata)objectRef, proxyOptions);
}
