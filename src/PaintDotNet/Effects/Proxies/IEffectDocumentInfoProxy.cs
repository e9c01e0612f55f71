/*
 * Wraps an IEffectDocumentInfo and exposes the document's color contexts and profiles, layers,
 * metadata, pixel format, resolution, size and composite bitmap. Each member runs
 * VerifyNotDisposed on the proxy and then reads from or calls InnerRef directly. Explicit
 * interface members route back through the public methods, so interface calls pass the same check.
 * GetBitmap is kept only as an obsolete member that still forwards.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectDocumentInfoProxy
    : ObjectRefProxy<IEffectDocumentInfo>,
      IEffectDocumentInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectDocumentInfoProxy(
        IEffectDocumentInfo objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped document info rather than the proxy, after the base constructor
        // has taken objectRef.
        objectRef.VerifyNotDisposed();
    }

    public IColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy is checked before InnerRef is read; every member keeps this order.
            this.VerifyNotDisposed();
            return this.InnerRef.ColorContext;
        }
    }

    public IColorContext ColorContextLinear
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.ColorContextLinear;
        }
    }

    public IColorProfile ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.ColorProfile;
        }
    }

    public IColorProfile ColorProfileLinear
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.ColorProfileLinear;
        }
    }

    public IReadOnlyList<IEffectLayerInfo> Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // The layer list is returned as the inner object holds it, and its entries are not
            // wrapped by this proxy.
            return this.InnerRef.Layers;
        }
    }

    public IEffectDocumentMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Metadata;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.PixelFormat;
        }
    }

    public Resolution Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Resolution;
        }
    }

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Size;
        }
    }

    /// <summary>
    /// With error set to true, direct callers get a compile error, but a call that still arrives is
    /// forwarded to the inner GetBitmap.
    /// </summary>
    [Obsolete("", true)]
    public IEffectInputBitmap GetBitmap(
        in PaintDotNet.Imaging.PixelFormat pixelFormat)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetBitmap(in pixelFormat);
    }

    /// <summary>
    /// This delegates to the public GetCompositeBitmap so that interface callers pass the disposal
    /// check.
    /// </summary>
    IEffectInputBitmap IEffectDocumentInfo.GetCompositeBitmap(
        in PaintDotNet.Imaging.PixelFormat pixelFormat)
    {
        return GetCompositeBitmap(in pixelFormat);
    }

    /// <summary>
    /// Because this member is itself marked Obsolete, calling the obsolete public GetBitmap from it
    /// compiles without the error.
    /// </summary>
    [Obsolete("", true)]
    IEffectInputBitmap IEffectDocumentInfo.GetBitmap(
        in PaintDotNet.Imaging.PixelFormat pixelFormat)
    {
        return GetBitmap(in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectInputBitmap
    GetCompositeBitmap(
        in PaintDotNet.Imaging.PixelFormat pixelFormat)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetCompositeBitmap(in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource GetCompositeBitmapInternalNoAddRef()
    {
        this.VerifyNotDisposed();
        // Unlike GetCompositeBitmap, this takes no pixel format and calls a separate inner method,
        // whose result the proxy returns without any change.
        return this.InnerRef.GetCompositeBitmapInternalNoAddRef();
    }

    /// <summary>
    /// Obsolete with error set to true blocks direct calls at compile time, yet the body still
    /// forwards to InnerRef through IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
