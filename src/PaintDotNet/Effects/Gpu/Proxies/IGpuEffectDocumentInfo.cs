/*
 * Gives GPU effect code a view of document information through a proxy. Before each read or call,
 * the proxy runs its own VerifyNotDisposed check and then forwards to the wrapped
 * IGpuEffectDocumentInfo. The factory turns a general IObjectRef into this proxy, and the proxy's
 * constructor also checks that the wrapped object is not yet disposed. Members of the older
 * IEffectDocumentInfo interface are forwarded the same way, with explicit implementations where
 * the two interfaces disagree on a member's type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects.Gpu.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu.Proxies;

internal sealed class IGpuEffectDocumentInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef does not implement
        // IGpuEffectDocumentInfo, so this factory must only be given references of that kind.
        return new IGpuEffectDocumentInfoProxy((IGpuEffectDocumentInfo)objectRef, proxyOptions);
    }
}


internal sealed class IGpuEffectDocumentInfoProxy
    : ObjectRefProxy<IGpuEffectDocumentInfo>, IGpuEffectDocumentInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectDocumentInfoProxy(IGpuEffectDocumentInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    public IDeviceImage CompositeImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.CompositeImage;
        }
    }

    /// <summary>
    /// Marked obsolete as an error, so other code cannot compile a use of it. The forwarding call
    /// to the inner Image still compiles because C# does not report obsolete use from inside a
    /// member that is itself obsolete.
    /// </summary>
    [Obsolete("", error: true)]
    public IDeviceImage Image
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Image;
        }
    }

    public IReadOnlyList<IGpuEffectLayerInfo> Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The list is the inner object's list as returned. Its items are not wrapped, so this
            // proxy's disposal check does not guard them.
            return InnerRef.Layers;
        }
    }

    #region IEffectDocumentInfo Members

    public IColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorContext;
        }
    }

    public IColorContext ColorContextLinear
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorContextLinear;
        }
    }

    public IColorProfile ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorProfile;
        }
    }

    public IColorProfile ColorProfileLinear
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorProfileLinear;
        }
    }

    IReadOnlyList<IEffectLayerInfo> IEffectDocumentInfo.Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast selects IEffectDocumentInfo's Layers, whose element type IEffectLayerInfo
            // differs from the IGpuEffectLayerInfo list exposed publicly above.
            return ((IEffectDocumentInfo)InnerRef).Layers;
        }
    }

    public IEffectDocumentMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Metadata;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PixelFormat;
        }
    }

    public Resolution Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Resolution;
        }
    }

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Size;
        }
    }

    [Obsolete("", error: true)]
    public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat)
    {
        VerifyNotDisposed();
        return InnerRef.GetBitmap(in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectInputBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
    {
        VerifyNotDisposed();
        // The in modifier passes pixelFormat on by readonly reference, so the proxy neither
        // changes nor keeps the caller's value.
        return InnerRef.GetCompositeBitmap(in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource GetCompositeBitmapInternalNoAddRef()
    {
        VerifyNotDisposed();
        // The inner result is returned unchanged, and the proxy adds no handling of its own around
        // this call.
        return InnerRef.GetCompositeBitmapInternalNoAddRef();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Even this obsolete member runs the same disposal check first, as every other member of
        // the proxy does.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    #endregion
}
