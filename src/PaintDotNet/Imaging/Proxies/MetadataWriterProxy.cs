/*
 * Provides MetadataWriterProxyFactory, which casts an IObjectRef to IMetadataWriter and wraps it
 * in a MetadataWriterProxy. The proxy implements IMetadataWriter by forwarding each call to
 * InnerRef. It passes every InteropErrorInfo back without inspecting it, so callers must check it
 * themselves.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class MetadataWriterProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // If the reference does not implement IMetadataWriter, the cast throws
        // InvalidCastException before any proxy is built.
        return new MetadataWriterProxy((IMetadataWriter)objectRef, proxyOptions);
    }
}

public class MetadataWriterProxy
    : ObjectRefProxy<IMetadataWriter>,
      IMetadataWriter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataWriterProxy(IMetadataWriter objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryRemoveValue(object schema, object id) => InnerRef.TryRemoveValue(schema, id);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryRemoveValueByIndex(int index) => InnerRef.TryRemoveValueByIndex(index);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TrySetValue(object schema, object id, object value) => InnerRef.TrySetValue(schema, id, value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TrySetValueByIndex(int index, object schema, object id, object value) => InnerRef.TrySetValueByIndex(index, schema, id, value);

    public int Count { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Count; }

    public IMetadataHandlerInfo HandlerInfo { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.HandlerInfo; }

    public MetadataFormat MetadataFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MetadataFormat; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetValue(object schema, object id, out object value) => InnerRef.TryGetValue(schema, id, out value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetValueByIndex(int index, out object schema, out object id, out object value) => InnerRef.TryGetValueByIndex(index, out schema, out id, out value);
}
