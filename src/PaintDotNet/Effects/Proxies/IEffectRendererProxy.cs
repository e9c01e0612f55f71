/*
 * Proxies an IEffectRenderer. Cancellation, effect access and scheduling are forwarded to InnerRef
 * after a check that the proxy is not disposed. The constructor checks the wrapped renderer
 * instead.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectRendererProxy
    : ObjectRefProxy<IEffectRenderer>,
      IEffectRenderer
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IEffectRendererProxy (IEffectRenderer objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed ();
    }

    public System.Threading.CancellationToken CancellationToken
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            // The token is read from the inner renderer on each access; the proxy does not cache
            // it.
            return this.InnerRef.CancellationToken;
        }
    }

    public IEffect Effect
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.Effect;
        }
    }

    public bool IsCancelRequested
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.IsCancelRequested;
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void CancelRendering ()
    {
        this.VerifyNotDisposed ();
        this.InnerRef.CancelRendering ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public PooledArrayList<PooledNativeList<RectInt32>> GetRenderingSchedule (IReadOnlyList<RectInt32> renderScans)
    {
        this.VerifyNotDisposed ();
        // The pooled schedule comes straight from the inner renderer; the proxy neither copies nor
        // disposes it.
        return this.InnerRef.GetRenderingSchedule (renderScans);
    }

    [Obsolete ("", true)]
    void IInternalImpl.InternalImplementationOnly ()
    {
        // The explicit IInternalImpl member still runs the disposal check. It then casts InnerRef
        // to IInternalImpl to forward the call, and that cast throws if the inner renderer lacks
        // the interface.
        this.VerifyNotDisposed ();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly ();
    }
}
