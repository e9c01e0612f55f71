/*
 * Wraps an IGpuEffectEnvironment2 object in a proxy that runs a disposal check and then forwards
 * each member to the wrapped InnerRef. The constructor checks the wrapped object once, and each
 * getter repeats the proxy's own check on every access before reading through. Some members appear
 * more than once because the class also implements older base interfaces. Those explicit
 * implementations cast InnerRef to the older interface, so the wrapped object's own version of
 * that member is the one returned. Nothing is cached, so every read goes back to the wrapped
 * object.
 */
using PaintDotNet.Memory;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
namespace PaintDotNet.Effects.Gpu.Proxies;
internal sealed class IGpuEffectEnvironment2Proxy
    : ObjectRefProxy<IGpuEffectEnvironment2>, IGpuEffectEnvironment2
{
    /// <summary>
    /// Hands both arguments to the base proxy first, then runs the disposal check on objectRef, so
    /// construction fails early if that check rejects the wrapped object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectEnvironment2Proxy(IGpuEffectEnvironment2 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }
    public IGpuEffectDocumentInfo2 Document
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy's own check comes before InnerRef is read; every member below keeps this
            // order.
            VerifyNotDisposed();

            return InnerRef.Document;
        }
    }
    public IGpuEffectSelectionInfo2 Selection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Selection;
        }
    }
    public IGpuEffectInputImage SourceImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.SourceImage;
        }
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
    /// <summary>
    /// Explicit implementation for the older interface, whose Document is typed
    /// IGpuEffectDocumentInfo; the cast makes the call use the wrapped object's implementation of
    /// that member rather than the newer Document above.
    /// </summary>
    IGpuEffectDocumentInfo IGpuEffectEnvironment.Document
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IGpuEffectEnvironment)InnerRef).Document;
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
    IGpuEffectSelectionInfo IGpuEffectEnvironment.Selection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IGpuEffectEnvironment)InnerRef).Selection;
        }
    }
    /// <summary>
    /// Same pattern for SourceImage: the older interface exposes it as IDeviceImage, while the
    /// public property returns IGpuEffectInputImage.
    /// </summary>
    IDeviceImage IGpuEffectEnvironment.SourceImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IGpuEffectEnvironment)InnerRef).SourceImage;
        }
    }
    /// <summary>
    /// Colors come back as ManagedColor here; the obsolete IEffectEnvironment versions below return
    /// ColorBgra32 from the wrapped object instead.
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
    /// <summary>
    /// Reached through IEffectEnvironment, so the cast picks that interface's Document and its
    /// IEffectDocumentInfo type.
    /// </summary>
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
    /// Marked obsolete with the error flag, yet still forwarded so the interface remains fully
    /// implemented and callers through IEffectEnvironment get the wrapped object's value.
    /// </summary>
    [Obsolete("", true)]
    ColorBgra32 IEffectEnvironment.PrimaryColor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IEffectEnvironment)InnerRef).PrimaryColor;
        }
    }
    [Obsolete("", true)]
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

            return ((IEffectEnvironment)InnerRef).Selection;
        }
    }
    /// <summary>
    /// The index is passed through unchanged; the proxy does no range checking of its own.
    /// </summary>
    public int SourceLayerIndex
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.SourceLayerIndex;
        }
    }
    /// <summary>
    /// Forwards through an IInternalImpl cast like the other explicit members, after the same
    /// disposal check.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
