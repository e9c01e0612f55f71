/*
 * Wraps an IGpuEffectLayerInfo object in a proxy and supplies the factory that creates it from a
 * general IObjectRef. Every property and method runs the proxy's disposal check before reading
 * from InnerRef, and the constructor checks the wrapped object once when the proxy is made. Unlike
 * the IGpuEffectLayerInfo2 proxy, this one exposes Image directly as IDeviceImage, so no cast is
 * needed for it.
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
internal sealed class IGpuEffectLayerInfoProxyFactory : ObjectRefProxyFactory
{
    /// <summary>
    /// Casting fails with InvalidCastException for objects that do not implement
    /// IGpuEffectLayerInfo.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IGpuEffectLayerInfoProxy((IGpuEffectLayerInfo)objectRef, proxyOptions);
    }
}

internal sealed class IGpuEffectLayerInfoProxy
    : ObjectRefProxy<IGpuEffectLayerInfo>, IGpuEffectLayerInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectLayerInfoProxy(IGpuEffectLayerInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs on the wrapped object after the base constructor, so no proxy is returned around
        // something the check rejects.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }
    public IDeviceImage Image
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Image;
        }
    }
    public LayerBlendMode BlendMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.BlendMode;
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
    public string Name
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Name;
        }
    }
    /// <summary>
    /// Opacity is a float passed through as is; the proxy applies no clamping or range check.
    /// </summary>
    public float Opacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Opacity;
        }
    }
    public bool Visible
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Visible;
        }
    }
    /// <summary>
    /// The in parameter is forwarded by readonly reference to the wrapped layer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat)
    {
        VerifyNotDisposed();

        return InnerRef.GetBitmap(in pixelFormat);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource GetBitmapInternalNoAddRef()
    {
        VerifyNotDisposed();

        return InnerRef.GetBitmapInternalNoAddRef();
    }
    /// <summary>
    /// Keeps forwarding despite the error-level Obsolete attribute, so the interface stays
    /// implemented.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
    /// <summary>
    /// IEffectLayerInfo.GetBitmap goes through the public method above, so it shares the same
    /// disposal check.
    /// </summary>
    IEffectInputBitmap IEffectLayerInfo.GetBitmap(in PixelFormat pixelFormat) => GetBitmap(in pixelFormat);
}
