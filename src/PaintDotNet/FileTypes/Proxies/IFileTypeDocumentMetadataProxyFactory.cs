/*
 * Builds an IFileTypeDocumentMetadataProxy around an object reference after casting it to
 * IFileTypeDocumentMetadata. An object without that interface throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeDocumentMetadataProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeDocumentMetadataProxy(
                (IFileTypeDocumentMetadata)objectRef,
                proxyOptions);
        }
    }
}
