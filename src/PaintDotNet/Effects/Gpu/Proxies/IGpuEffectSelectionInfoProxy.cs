/*
 * Supplies a factory and a proxy for IGpuEffectSelectionInfo, where each member runs the proxy's
 * disposal check and then returns the wrapped selection's value. The selection is offered in
 * several forms: geometry, geometry list, mask image, mask bitmaps in default, aliased and HQAA
 * variants, and render bounds and scans. The proxy forwards each form without converting or
 * caching it. Result-typed members are handed back as the Result objects themselves, so the proxy
 * starts none of the deferred work they hold. The antialiasing initializers pass their flag
 * through unchanged.
 */
using PaintDotNet.Memory;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
namespace PaintDotNet.Effects.Gpu.Proxies;
internal sealed class IGpuEffectSelectionInfoProxyFactory : ObjectRefProxyFactory
{
    /// <summary>
    /// An objectRef lacking IGpuEffectSelectionInfo makes this cast throw InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IGpuEffectSelectionInfoProxy((IGpuEffectSelectionInfo)objectRef, proxyOptions);
    }
}

internal sealed class IGpuEffectSelectionInfoProxy
    : ObjectRefProxy<IGpuEffectSelectionInfo>, IGpuEffectSelectionInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectSelectionInfoProxy(IGpuEffectSelectionInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }
    public IGeometry Geometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            
            return InnerRef.Geometry;
        }
    }
    public IDeviceImage MaskImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            
            return InnerRef.MaskImage;
        }
    }
    public GeometryList GeometryList
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.GeometryList;
        }
    }
    /// <summary>
    /// Returns the Result wrapper from the wrapped selection; the proxy does not read its value.
    /// </summary>
    public Result<GeometryList> GeometryListLazy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.GeometryListLazy;
        }
    }
    public IEffectInputBitmap<ColorAlpha8> MaskBitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.MaskBitmap;
        }
    }
    public IEffectInputBitmap<ColorAlpha8> MaskBitmapAliased
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.MaskBitmapAliased;
        }
    }
    /// <summary>
    /// The internal lazy forms sit beside the public bitmaps; each is forwarded the same way, with
    /// no evaluation here.
    /// </summary>
    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapAliasedLazyInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.MaskBitmapAliasedLazyInternal;
        }
    }
    public IEffectInputBitmap<ColorAlpha8> MaskBitmapHQAA
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.MaskBitmapHQAA;
        }
    }
    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapHQAALazyInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.MaskBitmapHQAALazyInternal;
        }
    }
    public Result<IBitmapSource<ColorAlpha8>> MaskBitmapLazyInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.MaskBitmapLazyInternal;
        }
    }
    /// <summary>
    /// Bounds come back as the wrapped selection reports them; no clipping happens in the proxy.
    /// </summary>
    public RectInt32 RenderBounds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.RenderBounds;
        }
    }
    /// <summary>
    /// The list instance is returned directly, not copied, so the caller sees whatever list the
    /// wrapped selection hands out.
    /// </summary>
    public IReadOnlyList<RectInt32> RenderScans
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.RenderScans;
        }
    }
    public Result<IReadOnlyList<RectInt32>> RenderScansAliasedLazy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.RenderScansAliasedLazy;
        }
    }
    public Result<IReadOnlyList<RectInt32>> RenderScansHQAALazy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.RenderScansHQAALazy;
        }
    }
    /// <summary>
    /// Forwards useHQAA as given; any exception from the wrapped call propagates, since nothing
    /// here catches it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeAntialiasing(bool useHQAA)
    {
        VerifyNotDisposed();

        InnerRef.InitializeAntialiasing(useHQAA);
    }
    /// <summary>
    /// Returns the wrapped call's bool as is, so success or failure is decided entirely by the
    /// wrapped selection.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryInitializeAntialiasing(bool useHQAA)
    {
        VerifyNotDisposed();

        return InnerRef.TryInitializeAntialiasing(useHQAA);
    }
    /// <summary>
    /// Forwarded after the disposal check even though it carries the error-level Obsolete mark.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
