/*
 * A metadata transaction is wrapped so that Cancel and Commit each run the proxy's
 * VerifyNotDisposed before forwarding to InnerRef. Unlike the section transaction, it has no Clear
 * or ReplaceFrom.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataTransactionProxy
    : ObjectRefProxy<IFileTypeMetadataTransaction>, IFileTypeMetadataTransaction
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeMetadataTransactionProxy(
        IFileTypeMetadataTransaction objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Cancel()
    {
        VerifyNotDisposed();
        InnerRef.Cancel();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit()
    {
        VerifyNotDisposed();
        // No state is kept here, so repeated or mixed Cancel and Commit calls all reach the inner
        // transaction.
        InnerRef.Commit();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
