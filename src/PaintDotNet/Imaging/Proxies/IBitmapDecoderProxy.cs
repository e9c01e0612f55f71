/*
 * Wraps an image decoder so that each member first runs the proxy's own VerifyNotDisposed check
 * and then forwards to the wrapped object, reached through the base class's InnerRef. The
 * constructor also checks the incoming object, so both the wrapper and what it wraps are tested
 * once at creation. Frames, metadata, color contexts and the other results are handed back exactly
 * as the inner decoder returns them, without being wrapped here.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBitmapDecoderProxy
    : ObjectRefProxy<IBitmapDecoder>,
    IBitmapDecoder
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapDecoderProxy(
        IBitmapDecoder objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor has stored the reference. It checks the wrapped
        // decoder itself rather than the proxy; members below check only the proxy.
        objectRef.VerifyNotDisposed();
    }

    public IReadOnlyList<IColorContext> ColorContexts
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check comes before InnerRef is touched, so a disposed proxy fails before the
            // decoder is reached. Every member below keeps the same order.
            VerifyNotDisposed();
            return InnerRef.ColorContexts;
        }
    }

    public ContainerFormat ContainerFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ContainerFormat;
        }
    }

    public IBitmapDecoderInfo DecoderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DecoderInfo;
        }
    }

    public IReadOnlyList<IBitmapFrameDecode> Frames
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The list comes back as the inner decoder built it; this proxy does not wrap the
            // frames it contains.
            return InnerRef.Frames;
        }
    }

    public IMetadataQueryReader Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Metadata;
        }
    }

    public IPalette Palette
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Palette;
        }
    }

    public IBitmapSource Preview
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Preview;
        }
    }

    public IBitmapSource Thumbnail
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Thumbnail;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Initialize(Stream stream, BitmapDecodeOptions cacheOptions)
    {
        VerifyNotDisposed();
        InnerRef.Initialize(stream, cacheOptions);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapDecoderCapabilities QueryCapability(Stream stream)
    {
        VerifyNotDisposed();
        return InnerRef.QueryCapability(stream);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Casting to IInternalImpl reaches the inner object's implementation even when that object
        // also implements the member explicitly.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
