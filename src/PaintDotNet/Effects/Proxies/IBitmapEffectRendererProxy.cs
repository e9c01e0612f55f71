/*
 * Wraps an IBitmapEffectRenderer so that each member first runs VerifyNotDisposed on the proxy and
 * then forwards its arguments unchanged to InnerRef, the wrapped renderer held by the
 * ObjectRefProxy base. The proxy caches nothing and changes no result, so rendering, cancellation
 * and scheduling all take place in the inner object. The explicit IBitmapEffectRenderer members at
 * the end call back into the public methods, so calls made through the interface pass the same
 * check.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IBitmapEffectRendererProxy
    : ObjectRefProxy<IBitmapEffectRenderer>,
      IBitmapEffectRenderer
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEffectRendererProxy(
        IBitmapEffectRenderer objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped renderer itself, not the proxy, and it runs only after the base
        // constructor has already taken objectRef.
        objectRef.VerifyNotDisposed();
    }

    public IReadOnlyBitmapEffectRenderInfo RenderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Each member checks the proxy before it touches InnerRef; if these two steps were
            // swapped, a disposed proxy could still reach the inner renderer.
            this.VerifyNotDisposed();
            return this.InnerRef.RenderInfo;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PaintDotNet.Imaging.IColorContext GetRenderColorContext(in PixelFormat renderPixelFormat)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetRenderColorContext(in renderPixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Initialize(BitmapEffectInitializeInfo initializeInfo)
    {
        this.VerifyNotDisposed();
        this.InnerRef.Initialize(initializeInfo);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void Render(void* pBuffer, int bufferStride, nint bufferSize, in PixelFormat bufferPixelFormat, RectInt32 renderRect)
    {
        this.VerifyNotDisposed();
        // The raw buffer pointer, stride, size and rectangle go through untouched, and the proxy
        // checks none of them itself.
        this.InnerRef.Render(pBuffer, bufferStride, bufferSize, in bufferPixelFormat, renderRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetToken(EffectConfigToken newToken)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetToken(newToken);
    }

    public CancellationToken CancellationToken
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.CancellationToken;
        }
    }

    public IEffect Effect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Effect;
        }
    }

    public bool IsCancelRequested
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.IsCancelRequested;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CancelRendering()
    {
        this.VerifyNotDisposed();
        // The cancel request goes to the inner renderer, so IsCancelRequested and
        // CancellationToken above report that renderer's state.
        InnerRef.CancelRendering();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PooledArrayList<PooledNativeList<RectInt32>> GetRenderingSchedule(IReadOnlyList<RectInt32> renderScans)
    {
        this.VerifyNotDisposed();
        // The pooled schedule list is returned exactly as the inner renderer built it, with no
        // copy or wrapper added here.
        return InnerRef.GetRenderingSchedule(renderScans);
    }

    /// <summary>
    /// Obsolete with error set to true turns any direct compile-time call into a build error, yet
    /// the body still forwards by casting InnerRef to IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// These explicit interface members delegate to the public methods above, so the disposal check
    /// runs once per call whichever way the renderer is reached.
    /// </summary>
    PaintDotNet.Imaging.IColorContext IBitmapEffectRenderer.GetRenderColorContext(in PixelFormat renderPixelFormat)
    {
        return GetRenderColorContext(in renderPixelFormat);
    }

    unsafe void IBitmapEffectRenderer.Render(void* pBuffer, int bufferStride, nint bufferSize, in PixelFormat bufferPixelFormat, RectInt32 renderRect)
    {
        Render(pBuffer, bufferStride, bufferSize, in bufferPixelFormat, renderRect);
    }
}
