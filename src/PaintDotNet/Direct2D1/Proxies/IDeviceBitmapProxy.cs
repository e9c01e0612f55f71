/*
 * Wraps an IDeviceBitmap so that each member first runs the proxy's inherited VerifyNotDisposed
 * check and then forwards to the wrapped InnerRef, returning its result unchanged. The companion
 * factory casts an IObjectRef to IDeviceBitmap to build the proxy. Objects it returns, such as the
 * color context, surface or factory, come straight from the inner bitmap and are not wrapped here.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDeviceBitmapProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(Opts.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if a non-null objectRef does not implement
        // IDeviceBitmap, so this factory must only be paired with device bitmaps.
        return new IDeviceBitmapProxy((IDeviceBitmap)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceBitmapProxy
    : ObjectRefProxy<IDeviceBitmap>
    , IDeviceBitmap
{
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceBitmapProxy(IDeviceBitmap objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped bitmap rather than the proxy, so a proxy is not built around an
        // already disposed bitmap.
        objectRef.VerifyNotDisposed();
    }
    public IDeviceColorContext ColorContext
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorContext;
        }
    }
    public Vector2Float Dpi
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Dpi;
        }
    }
    public BitmapOptions Options
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Options;
        }
    }
    public DevicePixelFormat PixelFormat
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PixelFormat;
        }
    }
    public SizeInt32 PixelSize
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PixelSize;
        }
    }
    public SizeFloat Size
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Size;
        }
    }
    /// <summary>
    /// The null default for srcRect applies only to calls bound to this class. Calls through
    /// IDeviceBitmap land in the explicit members below, which pass srcRect on.
    /// </summary>
    [MethodImpl(Opts.AggressiveInlining)]
    public void CopyFromBitmap(Point2Int32? destPoint, IDeviceBitmap bitmap, in RectInt32? srcRect = default)
    {
        VerifyNotDisposed();
        InnerRef.CopyFromBitmap(destPoint, bitmap, in srcRect);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public void CopyFromDeviceContext(Point2Int32? destPoint, IDeviceContext deviceContext, in RectInt32? srcRect = default)
    {
        VerifyNotDisposed();
        InnerRef.CopyFromDeviceContext(destPoint, deviceContext, in srcRect);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public unsafe void CopyFromMemory(in RectInt32? dstRect, void* pSrcData, int stride)
    {
        VerifyNotDisposed();
        InnerRef.CopyFromMemory(in dstRect, pSrcData, stride);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public PaintDotNet.Dxgi.IDxgiSurface GetSurface()
    {
        VerifyNotDisposed();
        return InnerRef.GetSurface();
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public MappedRect Map(MapOptions options)
    {
        // The proxy records nothing about an open mapping, so matching each Map with an Unmap is
        // left to the caller and the inner bitmap.
        VerifyNotDisposed();
        return InnerRef.Map(options);
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public void Unmap()
    {
        VerifyNotDisposed();
        InnerRef.Unmap();
    }
    public IDirect2DFactory Factory
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public unsafe HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        // The raw out-pointer and the HRESULT pass through as they are. The proxy neither reads
        // the returned factory pointer nor checks the result.
        return InnerRef.GetFactory(ppFactory7);
    }
    /// <summary>
    /// Obsolete with error set, so direct calls fail to compile; it is reached only through
    /// IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
    /// <summary>
    /// The explicit interface members route calls made through IDeviceBitmap into the public
    /// methods above, so both paths share one checked forwarding body.
    /// </summary>
    void IDeviceBitmap.CopyFromBitmap(Point2Int32? destPoint, IDeviceBitmap bitmap, in RectInt32? srcRect)
    {
        CopyFromBitmap(destPoint, bitmap, in srcRect);
    }
    void IDeviceBitmap.CopyFromDeviceContext(Point2Int32? destPoint, IDeviceContext deviceContext, in RectInt32? srcRect)
    {
        CopyFromDeviceContext(destPoint, deviceContext, in srcRect);
    }
    unsafe void IDeviceBitmap.CopyFromMemory(in RectInt32? dstRect, void* pSrcData, int stride)
    {
        CopyFromMemory(in dstRect, pSrcData, stride);
    }
}
