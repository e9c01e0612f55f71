/*
 * Builds an IMetadataWriterInfoProxy around a given object reference; that proxy calls
 * VerifyNotDisposed before forwarding each member to the wrapped reference.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataWriterInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A reference that does not implement IMetadataWriterInfo throws InvalidCastException
            // here.
            return new IMetadataWriterInfoProxy((IMetadataWriterInfo)objectRef, proxyOptions);
        }
    }
}
