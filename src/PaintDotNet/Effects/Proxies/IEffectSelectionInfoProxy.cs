/*
 * Exposes an IEffectSelectionInfo through a proxy that checks for disposal. The factory casts the
 * object reference and constructs the proxy. The constructor checks that the wrapped selection is
 * alive, and every member checks the proxy before forwarding to InnerRef. Selection geometry, the
 * plain, aliased and HQAA mask bitmaps, the render bounds and scans, and their lazy Result
 * variants are all read-only pass-throughs. Apart from the IInternalImpl member, the two
 * antialiasing methods are the only methods, and they pass their argument on to the inner
 * selection.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectSelectionInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the object is not an IEffectSelectionInfo.
        return new IEffectSelectionInfoProxy ((IEffectSelectionInfo)objectRef, proxyOptions);
    }
}

internal sealed class IEffectSelectionInfoProxy
    : ObjectRefProxy<IEffectSelectionInfo>,
      IEffectSelectionInfo
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IEffectSelectionInfoProxy (IEffectSelectionInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // This runs once, on the wrapped selection; the members check the proxy itself.
        objectRef.VerifyNotDisposed ();
    }

    public GeometryList GeometryList
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.GeometryList;
        }
    }

    public Result<GeometryList> GeometryListLazy
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            // Lazy Result values are returned exactly as the inner selection made them, so whether
            // and when the geometry is computed is up to the inner object, not the proxy.
            return this.InnerRef.GeometryListLazy;
        }
    }

    public IEffectInputBitmap<ColorAlpha8> MaskBitmap
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.MaskBitmap;
        }
    }

    public IEffectInputBitmap<ColorAlpha8> MaskBitmapAliased
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.MaskBitmapAliased;
        }
    }

    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapAliasedLazyInternal
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            // This follows the same lazy pass-through as the other Lazy and Internal properties:
            // the proxy forwards the Result without evaluating it.
            return this.InnerRef.MaskBitmapAliasedLazyInternal;
        }
    }

    public IEffectInputBitmap<ColorAlpha8> MaskBitmapHQAA
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.MaskBitmapHQAA;
        }
    }

    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapHQAALazyInternal
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.MaskBitmapHQAALazyInternal;
        }
    }

    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapLazyInternal
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.MaskBitmapLazyInternal;
        }
    }

    public RectInt32 RenderBounds
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            // RectInt32 is returned by value, so each read gives a copy of the inner selection's
            // current bounds.
            return this.InnerRef.RenderBounds;
        }
    }

    public IReadOnlyList<RectInt32> RenderScans
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.RenderScans;
        }
    }

    public Result<IReadOnlyList<RectInt32>> RenderScansAliasedLazy
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.RenderScansAliasedLazy;
        }
    }

    public Result<IReadOnlyList<RectInt32>> RenderScansHQAALazy
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.RenderScansHQAALazy;
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void InitializeAntialiasing (bool useHQAA)
    {
        this.VerifyNotDisposed ();
        // useHQAA is forwarded unchanged. The Try form below returns the inner bool, so success is
        // decided by the inner selection, not the proxy.
        this.InnerRef.InitializeAntialiasing (useHQAA);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public bool TryInitializeAntialiasing (bool useHQAA)
    {
        this.VerifyNotDisposed ();
        return this.InnerRef.TryInitializeAntialiasing (useHQAA);
    }

    [Obsolete ("", true)]
    void IInternalImpl.InternalImplementationOnly ()
    {
        // After the disposal check, the call goes through a cast of InnerRef to IInternalImpl,
        // which throws if the inner selection lacks that interface.
        this.VerifyNotDisposed ();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly ();
    }
}
