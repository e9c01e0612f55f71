/*
 * Wraps an IPixelShaderResourceTexture3D so that each member first runs VerifyNotDisposed on the
 * proxy and then forwards to InnerRef, the wrapped texture held by the base ObjectRefProxy. It
 * adds Z to the per-axis extend modes and extents. Its two Update overloads take both a row stride
 * and a plane stride: one updates the whole volume and the other a box bounded by minimum and
 * maximum extents. Nothing is cached or converted, so every result comes from the wrapped texture
 * on each call.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTexture3DProxy
    : ObjectRefProxy<IPixelShaderResourceTexture3D>,
        IPixelShaderResourceTexture3D
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPixelShaderResourceTexture3DProxy(IPixelShaderResourceTexture3D objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already stored objectRef, so this checks the wrapped texture
        // once at construction; member bodies check the proxy.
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

    public ExtendMode ExtendModeZ
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ExtendModeZ;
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

    public int ExtentZ
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ExtentZ;
        }
    }

    /// <summary>
    /// Both strides are forwarded as given; the proxy neither derives planeStride from rowStride
    /// and ExtentY nor checks either against data.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Update(ExtentPtr<byte> data, uint rowStride, uint planeStride)
    {
        this.VerifyNotDisposed();
        InnerRef.Update(data, rowStride, planeStride);
    }

    /// <summary>
    /// All nine arguments reach InnerRef in the same order, the three minimum extents before the
    /// three maximum extents, and the box is not validated here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Update(
        ExtentPtr<byte> data,
        uint rowStride,
        uint planeStride,
        int minExtentX,
        int minExtentY,
        int minExtentZ,
        int maxExtentX,
        int maxExtentY,
        int maxExtentZ)
    {
        this.VerifyNotDisposed();
        InnerRef.Update(
            data,
            rowStride,
            planeStride,
            minExtentX,
            minExtentY,
            minExtentZ,
            maxExtentX,
            maxExtentY,
            maxExtentZ);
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

    /// <summary>
    /// Like GetExtendMode, passes dimension through without checking it against Dimensions.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetExtent(int dimension)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetExtent(dimension);
    }
}
