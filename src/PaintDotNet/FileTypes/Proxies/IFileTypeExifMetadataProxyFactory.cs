/*
 * Wraps an object reference in an Exif metadata proxy. The cast throws InvalidCastException if the
 * reference is not an IFileTypeExifMetadata.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeExifMetadataProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IFileTypeExifMetadataProxy((IFileTypeExifMetadata)objectRef, proxyOptions);
    }
}
