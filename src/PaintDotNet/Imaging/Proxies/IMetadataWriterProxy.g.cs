using System;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;
internal sealed class IMetadataWriterProxy
    : ObjectRefProxy<IMetadataWriter>, IMetadataWriter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataWriterProxy(IMetadataWriter objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataReader)InnerRef).Count;
        }
    }

    public IMetadataHandlerInfo HandlerInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataReader)InnerRef).HandlerInfo;
        }
    }

    public MetadataFormat MetadataFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataReader)InnerRef).MetadataFormat;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataItem GetItemByIndex(int index)
    {
        VerifyNotDisposed();
        return ((IMetadataReader)InnerRef).GetItemByIndex(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValue(object schema, object id, out object value)
    {
        VerifyNotDisposed();
        return ((IMetadataReader)InnerRef).TryGetValue(schema, id, out value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool RemoveValue(object schema, object id)
    {
        VerifyNotDisposed();
        return InnerRef.RemoveValue(schema, id);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveValueByIndex(int index)
    {
        VerifyNotDisposed();
        InnerRef.RemoveValueByIndex(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValue(object schema, object id, object value)
    {
        VerifyNotDisposed();
        InnerRef.SetValue(schema, id, value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValueByIndex(int index, object schema, object id, object value)
    {
        VerifyNotDisposed();
        InnerRef.SetValueByIndex(index, schema, id, value);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
