/*
 * Creates an IFileTypeMetadataSectionProxy by casting an object reference to
 * IFileTypeMetadataSection.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataSectionProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// Any other reference type throws InvalidCastException here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeMetadataSectionProxy((IFileTypeMetadataSection)objectRef, proxyOptions);
}
