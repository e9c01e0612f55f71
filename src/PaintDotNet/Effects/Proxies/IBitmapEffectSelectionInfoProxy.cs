/*
 * Wraps an IBitmapEffectSelectionInfo and exposes its selection geometry, mask bitmaps and render
 * scans in plain, aliased and HQAA forms. Each member runs VerifyNotDisposed on the proxy and then
 * reads from or calls InnerRef directly. The Lazy properties return the inner Result values as
 * they are, so whatever deferred work they hold stays with the inner object and is not started by
 * the proxy. InitializeAntialiasing and TryInitializeAntialiasing forward useHQAA unchanged.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IBitmapEffectSelectionInfoProxy
    : ObjectRefProxy<IBitmapEffectSelectionInfo>,
      IBitmapEffectSelectionInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEffectSelectionInfoProxy(
        IBitmapEffectSelectionInfo objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped selection info rather than the proxy, and it runs after the base
        // constructor has stored objectRef.
        objectRef.VerifyNotDisposed();
    }

    public IGeometry Geometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy is checked before InnerRef is read; keep this order in every member so
            // that a disposed proxy never reaches the wrapped object.
            this.VerifyNotDisposed();
            return this.InnerRef.Geometry;
        }
    }

    public GeometryList GeometryList
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.GeometryList;
        }
    }

    public Result<GeometryList> GeometryListLazy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // The Result is handed back without being evaluated, so reading this property does not
            // force the geometry list to be built here.
            return InnerRef.GeometryListLazy;
        }
    }

    public IEffectInputBitmap<ColorAlpha8> MaskBitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // The mask bitmap is returned as the inner object supplies it, and the proxy does not
            // wrap it in another proxy.
            return InnerRef.MaskBitmap;
        }
    }

    public IEffectInputBitmap<ColorAlpha8> MaskBitmapAliased
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.MaskBitmapAliased;
        }
    }

    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapAliasedLazyInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // The internal lazy variants pass straight through in the same way as the public ones,
            // with no evaluation in the proxy.
            return InnerRef.MaskBitmapAliasedLazyInternal;
        }
    }

    public IEffectInputBitmap<ColorAlpha8> MaskBitmapHQAA
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.MaskBitmapHQAA;
        }
    }

    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapHQAALazyInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.MaskBitmapHQAALazyInternal;
        }
    }

    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapLazyInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.MaskBitmapLazyInternal;
        }
    }

    public RectInt32 RenderBounds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.RenderBounds;
        }
    }

    public IReadOnlyList<RectInt32> RenderScans
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // The scan list is the inner object's own list; the proxy neither copies it nor
            // filters it.
            return InnerRef.RenderScans;
        }
    }

    public Result<IReadOnlyList<RectInt32>> RenderScansAliasedLazy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.RenderScansAliasedLazy;
        }
    }

    public Result<IReadOnlyList<RectInt32>> RenderScansHQAALazy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.RenderScansHQAALazy;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeAntialiasing(bool useHQAA)
    {
        this.VerifyNotDisposed();
        // This variant returns nothing, so the caller cannot learn the outcome from the proxy.
        InnerRef.InitializeAntialiasing(useHQAA);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryInitializeAntialiasing(bool useHQAA)
    {
        this.VerifyNotDisposed();
        // The bool returned here is the inner object's result, unchanged.
        return InnerRef.TryInitializeAntialiasing(useHQAA);
    }

    /// <summary>
    /// Marked Obsolete with error set to true so that direct calls fail to compile, although the
    /// body still forwards through IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
