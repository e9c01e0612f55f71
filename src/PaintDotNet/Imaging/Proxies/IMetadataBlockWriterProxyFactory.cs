/*
 * Builds the metadata block writer proxy by casting the generic object reference to
 * IMetadataBlockWriter; an object of another type makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMetadataBlockWriterProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IMetadataBlockWriterProxy((IMetadataBlockWriter)objectRef, proxyOptions);
    }
}
