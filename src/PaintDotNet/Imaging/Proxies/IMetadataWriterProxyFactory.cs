/*
 * Wraps an IMetadataWriter reference in an IMetadataWriterProxy, whose members call
 * VerifyNotDisposed before forwarding to it.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataWriterProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException for any other reference type.
            return new IMetadataWriterProxy((IMetadataWriter)objectRef, proxyOptions);
        }
    }
}
