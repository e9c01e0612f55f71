/*
 * Wraps an IEffectDocumentMetadata and returns its EXIF items, IPTC items and XMP packet straight
 * from InnerRef, each after VerifyNotDisposed has run on the proxy.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectDocumentMetadataProxy
    : ObjectRefProxy<IEffectDocumentMetadata>,
      IEffectDocumentMetadata
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectDocumentMetadataProxy(
        IEffectDocumentMetadata objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped metadata object itself, after the base constructor has taken
        // objectRef.
        objectRef.VerifyNotDisposed();
    }

    public IReadOnlyList<ExifPropertyItem> ExifPropertyItems
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy is checked before the inner list is read, and the list is returned without
            // being copied.
            this.VerifyNotDisposed();
            return this.InnerRef.ExifPropertyItems;
        }
    }

    public IReadOnlyList<IptcPropertyItem> IptcPropertyItems
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.IptcPropertyItems;
        }
    }

    public XmpPacket XmpPacket
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.XmpPacket;
        }
    }

    /// <summary>
    /// Obsolete with error set to true makes direct calls a compile error, while the body still
    /// forwards through IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
