/*
 * Wraps an object reference in an Exif metadata transaction proxy. A reference that is not an
 * IFileTypeExifMetadataTransaction makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeExifMetadataTransactionProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions) 
        => new IFileTypeExifMetadataTransactionProxy((IFileTypeExifMetadataTransaction)objectRef, proxyOptions);
}
