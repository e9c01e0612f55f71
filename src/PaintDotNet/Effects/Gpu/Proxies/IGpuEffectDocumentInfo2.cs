/*
 * Forwards the second version of GPU document information through a proxy, following the same
 * pattern as the first version. Each member runs the proxy's VerifyNotDisposed check and then
 * reads or calls the wrapped IGpuEffectDocumentInfo2. Because this interface builds on
 * IGpuEffectDocumentInfo and IEffectDocumentInfo, several members appear two or three times with
 * different return types. The public member gives the newest type, and the explicit
 * implementations cast InnerRef so that each call binds to the matching older member. The factory
 * builds the proxy from a general IObjectRef.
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

internal sealed class IGpuEffectDocumentInfo2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException for any reference that does not implement
        // IGpuEffectDocumentInfo2.
        return new IGpuEffectDocumentInfo2Proxy((IGpuEffectDocumentInfo2)objectRef, proxyOptions);
    }
}


internal sealed class IGpuEffectDocumentInfo2Proxy
    : ObjectRefProxy<IGpuEffectDocumentInfo2>, IGpuEffectDocumentInfo2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectDocumentInfo2Proxy(IGpuEffectDocumentInfo2 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor has stored objectRef. It rejects a wrapped object
        // that is already disposed when the proxy is made.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    /// <summary>
    /// The public ColorContext returns IDeviceColorContext. Callers going through
    /// IEffectDocumentInfo reach the IColorContext form further down instead.
    /// </summary>
    public IDeviceColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorContext;
        }
    }

    public IGpuEffectInputImage CompositeImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.CompositeImage;
        }
    }

    [Obsolete("", error: true)]
    public IGpuEffectInputImage Image
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Image;
        }
    }

    /// <summary>
    /// Layers exists in three forms here: this IGpuEffectLayerInfo2 list, plus explicit ones for
    /// IGpuEffectDocumentInfo and IEffectDocumentInfo, each with its own element type.
    /// </summary>
    public IReadOnlyList<IGpuEffectLayerInfo2> Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Layers;
        }
    }

    #region IGpuEffectDocumentInfo Members

    IDeviceImage IGpuEffectDocumentInfo.CompositeImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Without the cast, InnerRef.CompositeImage would bind to the IGpuEffectInputImage
            // member of IGpuEffectDocumentInfo2, not the IDeviceImage member that this explicit
            // implementation must return.
            return ((IGpuEffectDocumentInfo)InnerRef).CompositeImage;
        }
    }

    /// <summary>
    /// This is obsolete as an error, like the public Image. The forwarding inside it compiles
    /// because obsolete use is not reported from within an obsolete member.
    /// </summary>
    [Obsolete("", error: true)]
    IDeviceImage IGpuEffectDocumentInfo.Image
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IGpuEffectDocumentInfo)InnerRef).Image;
        }
    }

    IReadOnlyList<IGpuEffectLayerInfo> IGpuEffectDocumentInfo.Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IGpuEffectDocumentInfo)InnerRef).Layers;
        }
    }

    #endregion

    #region IEffectDocumentInfo Members

    IColorContext IEffectDocumentInfo.ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast to IEffectDocumentInfo makes this read the older IColorContext member
            // rather than the IDeviceColorContext one.
            return ((IEffectDocumentInfo)InnerRef).ColorContext;
        }
    }

    /// <summary>
    /// ColorContextLinear, the color profiles and the members below keep one type across all the
    /// interfaces, so they are public and forward without a cast.
    /// </summary>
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
        // Passes pixelFormat on by readonly reference with in, matching the interface signature.
        return InnerRef.GetCompositeBitmap(in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource GetCompositeBitmapInternalNoAddRef()
    {
        VerifyNotDisposed();
        return InnerRef.GetCompositeBitmapInternalNoAddRef();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    #endregion
}
