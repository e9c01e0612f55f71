/*
 * Builds the metadata block reader proxy by casting the generic object reference to
 * IMetadataBlockReader; an object of another type makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMetadataBlockReaderProxyFactory
    : ObjectRefProxyFactory
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IMetadataBlockReaderProxy((IMetadataBlockReader)objectRef, proxyOptions);
    }
}
