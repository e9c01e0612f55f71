/*
 * Wraps an IPixelShaderResourceTexture1D so every property and method first runs VerifyNotDisposed
 * on the proxy and then reads from or forwards to InnerRef, the wrapped texture held by the base
 * ObjectRefProxy. The X-axis members and the two Update overloads sit beside members that also
 * appear on the 2D and 3D texture proxies, such as BufferPrecision, Filter, ResourceID and the
 * per-dimension getters. No value is cached, so each read goes to the wrapped texture at the time
 * of the call.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTexture1DProxy
    : ObjectRefProxy<IPixelShaderResourceTexture1D>,
        IPixelShaderResourceTexture1D
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPixelShaderResourceTexture1DProxy(IPixelShaderResourceTexture1D objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped texture right after the base constructor has stored it; later calls
        // check the proxy instead.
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

    public int ExtentX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ExtentX;
        }
    }

    /// <summary>
    /// Hands the whole data span to the wrapped texture; the proxy does not compare its length with
    /// ExtentX.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Update(ExtentPtr<byte> data)
    {
        this.VerifyNotDisposed();
        InnerRef.Update(data);
    }

    /// <summary>
    /// The proxy checks nothing about minExtentX and maxExtentX, so any range rule is the wrapped
    /// texture's own.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Update(ExtentPtr<byte> data, int minExtentX, int maxExtentX)
    {
        this.VerifyNotDisposed();
        InnerRef.Update(data, minExtentX, maxExtentX);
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
    /// Same pass-through as GetExtendMode, with no bound check on dimension here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetExtent(int dimension)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetExtent(dimension);
    }
}
