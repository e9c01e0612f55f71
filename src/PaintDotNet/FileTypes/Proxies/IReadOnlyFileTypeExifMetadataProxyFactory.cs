/*
 * Builds an IReadOnlyFileTypeExifMetadataProxy after casting the given IObjectRef to
 * IReadOnlyFileTypeExifMetadata; the cast throws InvalidCastException for any other object.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeExifMetadataProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IReadOnlyFileTypeExifMetadataProxy((IReadOnlyFileTypeExifMetadata)objectRef, proxyOptions);
        }
    }
}
