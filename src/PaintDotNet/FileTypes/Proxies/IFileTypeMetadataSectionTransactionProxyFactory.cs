/*
 * Creates an IFileTypeMetadataSectionTransactionProxy by casting an object reference to
 * IFileTypeMetadataSectionTransaction.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataSectionTransactionProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// A reference of any other type throws InvalidCastException at this cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeMetadataSectionTransactionProxy((IFileTypeMetadataSectionTransaction)objectRef, proxyOptions);
}
