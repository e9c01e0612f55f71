/*
 * Exposes the GPU effect environment through a proxy over IGpuEffectEnvironment. This covers its
 * factories, document, selection, source image, colors, brush size and source layer index. Each
 * member runs the proxy's VerifyNotDisposed check and then forwards to the wrapped object. The
 * factory builds the proxy from a general IObjectRef, and the constructor checks that the wrapped
 * object is not already disposed. Returned objects such as Document or Selection come straight
 * from the inner object and are not wrapped here.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Effects.Gpu.Proxies;
using PaintDotNet.Imaging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu.Proxies;

internal sealed class IGpuEffectEnvironmentProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef does not implement
        // IGpuEffectEnvironment.
        return new IGpuEffectEnvironmentProxy((IGpuEffectEnvironment)objectRef, proxyOptions);
    }
}


internal sealed class IGpuEffectEnvironmentProxy
    : ObjectRefProxy<IGpuEffectEnvironment>, IGpuEffectEnvironment
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectEnvironmentProxy(IGpuEffectEnvironment objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    public IDirect2DFactory Direct2DFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Direct2DFactory;
        }
    }

    public IDirectWriteFactory DirectWriteFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DirectWriteFactory;
        }
    }

    public IGpuEffectDocumentInfo Document
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Document returns the GPU form. The explicit IEffectEnvironment.Document below casts
            // InnerRef to give the older IEffectDocumentInfo form.
            return InnerRef.Document;
        }
    }

    public IImagingFactory ImagingFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ImagingFactory;
        }
    }

    public IGpuEffectSelectionInfo Selection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Selection;
        }
    }

    public IDeviceImage SourceImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SourceImage;
        }
    }

    #region IEffectEnvironment2 Members

    /// <summary>
    /// PrimaryColor and SecondaryColor are public as ManagedColor. The ColorBgra32 forms from
    /// IEffectEnvironment are explicit and marked obsolete as errors.
    /// </summary>
    public ManagedColor PrimaryColor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PrimaryColor;
        }
    }

    public ManagedColor SecondaryColor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SecondaryColor;
        }
    }

    public float BrushSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.BrushSize;
        }
    }

    IEffectDocumentInfo IEffectEnvironment.Document
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IEffectEnvironment)InnerRef).Document;
        }
    }

    /// <summary>
    /// Other code cannot compile a use of this member. The forwarding call inside it compiles
    /// because obsolete use is not reported from within an obsolete member.
    /// </summary>
    [Obsolete("", error: true)]
    ColorBgra32 IEffectEnvironment.PrimaryColor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IEffectEnvironment)InnerRef).PrimaryColor;
        }
    }

    [Obsolete("", error: true)]
    ColorBgra32 IEffectEnvironment.SecondaryColor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IEffectEnvironment)InnerRef).SecondaryColor;
        }
    }

    IEffectSelectionInfo IEffectEnvironment.Selection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast picks IEffectEnvironment's Selection, typed IEffectSelectionInfo, rather
            // than the IGpuEffectSelectionInfo member exposed publicly.
            return ((IEffectEnvironment)InnerRef).Selection;
        }
    }

    public int SourceLayerIndex
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The index is passed on exactly as the inner object gives it, and the proxy does no
            // range check of its own.
            return InnerRef.SourceLayerIndex;
        }
    }

    #endregion

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Like every member here, this checks disposal before forwarding to the inner
        // implementation.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
