/*
 * Wraps an IClassicEffectRenderer so that each member runs VerifyNotDisposed on the proxy and then
 * forwards unchanged to InnerRef. SetRenderInfo, Render, cancellation and scheduling all pass
 * straight through, so any order those calls need is enforced by the inner renderer, not by this
 * class.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IClassicEffectRendererProxy
    : ObjectRefProxy<IClassicEffectRenderer>,
      IClassicEffectRenderer
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IClassicEffectRendererProxy(
        IClassicEffectRenderer objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped renderer, not the proxy, once the base constructor has taken
        // objectRef.
        objectRef.VerifyNotDisposed();
    }

    public IReadOnlyBitmapEffectRenderInfo RenderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy is checked first; swapping these steps would let a disposed proxy reach
            // the inner renderer.
            this.VerifyNotDisposed();
            return this.InnerRef.RenderInfo;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Render(ReadOnlySpan<RectInt32> renderRects)
    {
        this.VerifyNotDisposed();
        // The span of rectangles is passed on as the same view over the caller's memory, without
        // being copied.
        this.InnerRef.Render(renderRects);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetRenderInfo(EffectConfigToken newToken, RenderArgs dstArgs)
    {
        this.VerifyNotDisposed();
        // The token and destination arguments are forwarded as given, and the proxy keeps neither
        // of them.
        this.InnerRef.SetRenderInfo(newToken, dstArgs);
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
        // The cancel request lands on the inner renderer, and IsCancelRequested reports that
        // renderer's state.
        InnerRef.CancelRendering();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PooledArrayList<PooledNativeList<RectInt32>>
    GetRenderingSchedule(IReadOnlyList<RectInt32> renderScans)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetRenderingSchedule(renderScans);
    }

    /// <summary>
    /// Obsolete with error set to true makes direct calls a build error, yet the body still
    /// forwards through a cast of InnerRef.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
