/*
 * Provides a factory that builds proxies for IGpuEffectImage objects, plus the proxy itself, which
 * runs a disposal check and then forwards each member to the wrapped image. CreateProxy is the
 * entry point: it casts the general IObjectRef to IGpuEffectImage and hands it to the proxy
 * constructor, which checks the wrapped object before use.
 */
using PaintDotNet.Memory;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Effects;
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
internal sealed class IGpuEffectImageProxyFactory : ObjectRefProxyFactory
{
    /// <summary>
    /// The cast throws InvalidCastException when objectRef does not implement IGpuEffectImage.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IGpuEffectImageProxy((IGpuEffectImage)objectRef, proxyOptions);
    }
}

internal sealed class IGpuEffectImageProxy
    : ObjectRefProxy<IGpuEffectImage>, IGpuEffectImage
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectImageProxy(IGpuEffectImage objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }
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
    /// Passes the raw out pointer straight through and returns the wrapped call's HRESULT
    /// untouched; the proxy neither reads ppFactory7 nor checks the result.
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
    /// Still forwarded despite the error-level Obsolete mark, so the interface stays complete.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
