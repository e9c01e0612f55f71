/*
 * Builds an IFileTypeHdrMetadataProxy for an object reference, casting it to IFileTypeHdrMetadata,
 * which throws InvalidCastException for any other type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeHdrMetadataProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeHdrMetadataProxy((IFileTypeHdrMetadata)objectRef, proxyOptions);
        }
    }
}
