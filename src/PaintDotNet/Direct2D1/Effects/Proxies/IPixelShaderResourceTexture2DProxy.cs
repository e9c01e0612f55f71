/*
 * Wraps an IPixelShaderResourceTexture2D so that each member calls VerifyNotDisposed on the proxy
 * before touching InnerRef, the wrapped texture from the base ObjectRefProxy. Beside the shared
 * texture members it exposes X and Y extend modes and extents, plus two Update overloads that take
 * a row stride. One overload covers the whole texture and the other a sub-rectangle. Reads are
 * never cached, so each getter reflects the wrapped texture at the moment of the call.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTexture2DProxy
    : ObjectRefProxy<IPixelShaderResourceTexture2D>,
        IPixelShaderResourceTexture2D
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPixelShaderResourceTexture2DProxy(IPixelShaderResourceTexture2D objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already run, so this checks the wrapped texture itself, while
        // member bodies check the proxy.
        objectRef.VerifyNotDisposed();
    }

    public ExtendMode ExtendModeX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ExtendModeX;
        }
    }

    public ExtendMode ExtendModeY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ExtendModeY;
        }
    }

    public int ExtentX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ExtentX;
        }
    }

    public int ExtentY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ExtentY;
        }
    }

    /// <summary>
    /// rowStride is handed on as given; the proxy does not compare it with ExtentX or with the
    /// length of data.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Update(ExtentPtr<byte> data, uint rowStride)
    {
        this.VerifyNotDisposed();
        InnerRef.Update(data, rowStride);
    }

    /// <summary>
    /// Nothing is reordered: both minimum extents come before both maximum extents, matching the
    /// wrapped call, and no bound is checked here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Update(
        ExtentPtr<byte> data,
        uint rowStride,
        int minExtentX,
        int minExtentY,
        int maxExtentX,
        int maxExtentY)
    {
        this.VerifyNotDisposed();
        InnerRef.Update(
            data,
            rowStride,
            minExtentX,
            minExtentY,
            maxExtentX,
            maxExtentY);
    }

    public BufferPrecision BufferPrecision
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.BufferPrecision;
        }
    }

    public ChannelDepth ChannelDepth
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ChannelDepth;
        }
    }

    public int Dimensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Dimensions;
        }
    }

    public TextureFilter Filter
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Filter;
        }
    }

    public Guid? ResourceID
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ResourceID;
        }
    }

    /// <summary>
    /// dimension goes to InnerRef unchanged; the proxy does not limit it to the range given by
    /// Dimensions.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExtendMode GetExtendMode(int dimension)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetExtendMode(dimension);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetExtent(int dimension)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetExtent(dimension);
    }
}
