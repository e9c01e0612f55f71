/*
 * Wraps an IPixelShaderResourceTexture so each property and method runs VerifyNotDisposed on the
 * proxy and then reads from or forwards to InnerRef, the wrapped texture held by the base
 * ObjectRefProxy. Only members common to all texture dimensions appear here, with per-axis values
 * reached through GetExtendMode and GetExtent. No value is cached between calls.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderResourceTextureProxy
    : ObjectRefProxy<IPixelShaderResourceTexture>,
        IPixelShaderResourceTexture
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPixelShaderResourceTextureProxy(IPixelShaderResourceTexture objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor, so it checks the wrapped texture once at construction;
        // member bodies check the proxy instead.
        objectRef.VerifyNotDisposed();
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
    /// Same pass-through as GetExtendMode, with no bound check here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetExtent(int dimension)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetExtent(dimension);
    }
}
