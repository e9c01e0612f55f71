/*
 * Builds an IFileTypeHdrMetadataTransactionProxy for an object reference, casting it to
 * IFileTypeHdrMetadataTransaction, which throws InvalidCastException if the reference is another
 * type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeHdrMetadataTransactionProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeHdrMetadataTransactionProxy((IFileTypeHdrMetadataTransaction)objectRef, proxyOptions);
        }
    }
}
