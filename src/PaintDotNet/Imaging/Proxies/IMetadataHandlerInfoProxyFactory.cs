/*
 * Builds a proxy for a metadata handler info reference: the generic IObjectRef is cast to
 * IMetadataHandlerInfo and wrapped together with the proxy options, and an object of another type
 * makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

#pragma warning disable IDE1006

internal sealed class IMetadataHandlerInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IMetadataHandlerInfoProxy((IMetadataHandlerInfo)objectRef, proxyOptions);
    }
}
