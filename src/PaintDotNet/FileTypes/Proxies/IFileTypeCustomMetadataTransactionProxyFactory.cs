/*
 * Builds an IFileTypeCustomMetadataTransactionProxy by casting the untyped reference to
 * IFileTypeCustomMetadataTransaction; other types throw InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeCustomMetadataTransactionProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IFileTypeCustomMetadataTransactionProxy((IFileTypeCustomMetadataTransaction)objectRef, proxyOptions);
    }
}
