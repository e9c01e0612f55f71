/*
 * Creates an IFileTypeMetadataTransactionProxy by casting an object reference to
 * IFileTypeMetadataTransaction.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataTransactionProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// Any mismatched reference throws InvalidCastException at the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeMetadataTransactionProxy((IFileTypeMetadataTransaction)objectRef, proxyOptions);
}
