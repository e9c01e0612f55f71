/*
 * Wraps a metadata block reader and forwards its container format, reader count and indexed reader
 * lookup to the wrapped object, calling VerifyNotDisposed on the proxy before each access,
 * property reads included.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

#pragma warning disable IDE1006

internal sealed class IMetadataBlockReaderProxy
    : ObjectRefProxy<IMetadataBlockReader>,
      IMetadataBlockReader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataBlockReaderProxy(IMetadataBlockReader objectRef, ObjectRefProxyOptions proxyOptions)
    : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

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
            // Count is fetched from the inner reader on every read rather than cached in the
            // proxy.
            this.VerifyNotDisposed();
            return InnerRef.Count;
        }
    }

    /// <summary>
    /// index goes to the inner reader without a range check here, so an out-of-range value is
    /// handled by the inner object.
    /// </summary>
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
