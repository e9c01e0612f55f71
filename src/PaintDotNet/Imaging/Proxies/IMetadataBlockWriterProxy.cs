/*
 * Wraps a metadata block writer and forwards both its editing members and the read members it
 * shares with the block reader to the wrapped object. Each member calls VerifyNotDisposed on the
 * proxy before touching InnerRef, and arguments and results pass through unchanged, so writers
 * added or fetched are the inner object's own.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

#pragma warning disable IDE1006

internal sealed class IMetadataBlockWriterProxy
    : ObjectRefProxy<IMetadataBlockWriter>,
      IMetadataBlockWriter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataBlockWriterProxy(IMetadataBlockWriter objectRef, ObjectRefProxyOptions proxyOptions)
    : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddWriter(IMetadataWriter writer)
    {
        this.VerifyNotDisposed();
        InnerRef.AddWriter(writer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataWriter GetWriterByIndex(int index)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetWriterByIndex(index);
    }

    /// <summary>
    /// blockReader is forwarded as given; if it is a reader proxy, the inner writer receives the
    /// proxy rather than the object behind it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeFromBlockReader(IMetadataBlockReader blockReader)
    {
        this.VerifyNotDisposed();
        InnerRef.InitializeFromBlockReader(blockReader);
    }

    /// <summary>
    /// index values are not checked here, so the add, remove, get and set calls by index rely on
    /// the inner writer to reject an out-of-range index.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveWriterByIndex(int index)
    {
        this.VerifyNotDisposed();
        InnerRef.RemoveWriterByIndex(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetWriterByIndex(int index, IMetadataWriter writer)
    {
        this.VerifyNotDisposed();
        InnerRef.SetWriterByIndex(index, writer);
    }

    /// <summary>
    /// The read members mirror those in the block reader proxy; ContainerFormat and Count are
    /// fetched from the inner writer on each access, so Count reflects additions and removals made
    /// through it.
    /// </summary>
    public ContainerFormat ContainerFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ContainerFormat;
        }
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Count;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataReader GetReaderByIndex(int index)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetReaderByIndex(index);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
