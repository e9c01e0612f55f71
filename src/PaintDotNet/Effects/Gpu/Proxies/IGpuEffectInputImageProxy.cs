/*
 * Builds and serves a disposal-guarded view of an effect's input image. The factory casts an
 * untyped object reference and hands it with the proxy options to the proxy constructor. That
 * constructor checks the wrapped image once, and every later member calls VerifyNotDisposed before
 * forwarding to InnerRef. Results are passed back as the wrapped image returns them.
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
using AlphaMode = PaintDotNet.Direct2D.AlphaMode;
namespace PaintDotNet.Effects.Gpu.Proxies;
/// <summary>
/// The cast throws InvalidCastException if the reference is not an IGpuEffectInputImage.
/// </summary>
internal sealed class IGpuEffectInputImageProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IGpuEffectInputImageProxy((IGpuEffectInputImage)objectRef, proxyOptions);
    }
}

/// <summary>
/// Proxy for an effect's input image. Each call checks disposal first, then forwards to the wrapped
/// image.
/// </summary>
internal sealed class IGpuEffectInputImageProxy
    : ObjectRefProxy<IGpuEffectInputImage>, IGpuEffectInputImage
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectInputImageProxy(IGpuEffectInputImage objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // A disposed input image is rejected here rather than on first member access.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }
    /// <summary>
    /// The factory object comes straight from the wrapped image; this proxy does not wrap it in a
    /// proxy of its own.
    /// </summary>
    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Factory;
        }
    }
    /// <summary>
    /// ppFactory7 is passed through unchanged. The proxy neither reads nor writes it, and it
    /// returns the wrapped HRESULT without inspecting it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();

        return InnerRef.GetFactory(ppFactory7);
    }
    public AlphaMode AlphaMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.AlphaMode;
        }
    }
    public IDeviceColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.ColorContext;
        }
    }
    /// <summary>
    /// InnerRef is typed as IGpuEffectInputImage, so the cast to IInternalImpl is needed to reach
    /// this member on the wrapped object.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
