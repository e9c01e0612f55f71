/*
 * Wraps IGpuEffectLayerInfo2 objects so that each member first runs the proxy's disposal check and
 * then reads from the wrapped layer. The factory's CreateProxy casts an IObjectRef to that
 * interface and builds the proxy, whose constructor also checks the wrapped object. Members from
 * the older IGpuEffectLayerInfo and IEffectLayerInfo interfaces are implemented explicitly. They
 * either cast InnerRef or route to the public member, so the same check applies on every path.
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
internal sealed class IGpuEffectLayerInfo2ProxyFactory : ObjectRefProxyFactory
{
    /// <summary>
    /// An objectRef that is not an IGpuEffectLayerInfo2 makes this cast throw InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IGpuEffectLayerInfo2Proxy((IGpuEffectLayerInfo2)objectRef, proxyOptions);
    }
}

internal sealed class IGpuEffectLayerInfo2Proxy
    : ObjectRefProxy<IGpuEffectLayerInfo2>, IGpuEffectLayerInfo2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffectLayerInfo2Proxy(IGpuEffectLayerInfo2 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }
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
    /// The older interface types Image as IDeviceImage; casting InnerRef asks the wrapped layer for
    /// that interface's implementation instead of the IGpuEffectInputImage one above.
    /// </summary>
    IDeviceImage IGpuEffectLayerInfo.Image
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IGpuEffectLayerInfo)InnerRef).Image;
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
    /// pixelFormat is passed on by readonly reference, and the bitmap the wrapped layer returns is
    /// handed back as is.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat)
    {
        VerifyNotDisposed();

        return InnerRef.GetBitmap(in pixelFormat);
    }
    /// <summary>
    /// The proxy adds no handling of its own to the returned source beyond the disposal check.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource GetBitmapInternalNoAddRef()
    {
        VerifyNotDisposed();

        return InnerRef.GetBitmapInternalNoAddRef();
    }
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
    /// <summary>
    /// Routes to the public GetBitmap instead of casting InnerRef, so this path also gets the
    /// disposal check.
    /// </summary>
    IEffectInputBitmap IEffectLayerInfo.GetBitmap(in PixelFormat pixelFormat) => GetBitmap(in pixelFormat);
}
