/*
 * A metadata-section transaction is wrapped so that Clear, ReplaceFrom, Cancel and Commit each run
 * the proxy's VerifyNotDisposed before forwarding to InnerRef.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataSectionTransactionProxy
    : ObjectRefProxy<IFileTypeMetadataSectionTransaction>, IFileTypeMetadataSectionTransaction
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeMetadataSectionTransactionProxy(
        IFileTypeMetadataSectionTransaction objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped transaction is checked once; later calls check the proxy.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear()
    {
        VerifyNotDisposed();
        InnerRef.Clear();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
    {
        // The source is handed on as given, with no null check in the proxy.
        VerifyNotDisposed();
        InnerRef.ReplaceFrom(source);
    }

    //---- IFileTypeMetadataTransaction implementation

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Cancel()
    {
        VerifyNotDisposed();
        // The proxy tracks no transaction state of its own. Commit after Cancel, or either one
        // called twice, reaches the inner transaction exactly as called.
        InnerRef.Cancel();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit()
    {
        VerifyNotDisposed();
        InnerRef.Commit();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
