/*
 * Wraps an ISupportBitmapEffectRenderer in a proxy that checks for disposal before forwarding; the
 * interface carries both renderer members and effect members such as EffectInfo, Options and
 * CreateRenderer. The factory casts the object reference and constructs the proxy. The constructor
 * checks that the wrapped renderer is alive, and every public member checks the proxy before
 * calling InnerRef with the same arguments. The explicit GetRenderColorContext and Render
 * implementations route interface calls back to the public methods, so both paths share the same
 * check and forwarding.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class ISupportBitmapEffectRendererProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the object is not an
        // ISupportBitmapEffectRenderer.
        return new ISupportBitmapEffectRendererProxy ((ISupportBitmapEffectRenderer)objectRef, proxyOptions);
    }
}

internal sealed class ISupportBitmapEffectRendererProxy
    : ObjectRefProxy<ISupportBitmapEffectRenderer>,
      ISupportBitmapEffectRenderer
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ISupportBitmapEffectRendererProxy (ISupportBitmapEffectRenderer objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // This runs once, on the wrapped renderer; every member afterwards checks the proxy
        // itself.
        objectRef.VerifyNotDisposed ();
    }

    public IReadOnlyBitmapEffectRenderInfo BitmapRenderInfo
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.BitmapRenderInfo;
        }
    }

    public System.Threading.CancellationToken CancellationToken
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.CancellationToken;
        }
    }

    public bool InitializeRenderInfoCalled
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            // InitializeRenderInfoCalled and SetTokenCalled are read from the inner renderer; the
            // proxy keeps no flags of its own.
            return this.InnerRef.InitializeRenderInfoCalled;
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

    public bool SetTokenCalled
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return this.InnerRef.SetTokenCalled;
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void CancelRendering ()
    {
        this.VerifyNotDisposed ();
        this.InnerRef.CancelRendering ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IColorContext GetRenderColorContext (in PixelFormat pixelFormat)
    {
        this.VerifyNotDisposed ();
        // The pixel format is passed by readonly reference with in, so the struct is not copied at
        // this call; the inner renderer chooses the color context.
        return this.InnerRef.GetRenderColorContext (in pixelFormat);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public PooledArrayList<PooledNativeList<RectInt32>> GetRenderingSchedule (IReadOnlyList<RectInt32> renderScans)
    {
        this.VerifyNotDisposed ();
        return this.InnerRef.GetRenderingSchedule (renderScans);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void InitializeRenderInfo (BitmapEffectInitializeInfo initializeInfo)
    {
        this.VerifyNotDisposed ();
        // The initialize info is forwarded as is; BitmapRenderInfo is read back from the inner
        // renderer rather than stored by the proxy.
        this.InnerRef.InitializeRenderInfo (initializeInfo);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public unsafe void Render (
        void* pBuffer,
        int bufferStride,
        nint bufferSize,
        in PixelFormat bufferPixelFormat,
        RectInt32 renderRect)
    {
        this.VerifyNotDisposed ();
        // The pointer, stride, size, format and rectangle pass through unchanged. The proxy checks
        // none of them, so any check of the buffer against renderRect belongs to the inner
        // renderer.
        this.InnerRef.Render (pBuffer, bufferStride, bufferSize, in bufferPixelFormat, renderRect);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void SetToken (EffectConfigToken newToken)
    {
        this.VerifyNotDisposed ();
        // The token object is forwarded without cloning, so the inner renderer receives the
        // caller's own instance.
        this.InnerRef.SetToken (newToken);
    }

    public IEffectInfo2 EffectInfo
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            // The effect members repeat the same check-then-forward pattern as the renderer
            // members; the proxy holds no effect state of its own.
            return InnerRef.EffectInfo;
        }
    }

    public IEffectEnvironment Environment
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return InnerRef.Environment;
        }
    }

    public IEffectOptions Options
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return InnerRef.Options;
        }
    }

    public IServiceProvider Services
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed ();
            return InnerRef.Services;
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IEffectConfigForm CreateConfigForm ()
    {
        this.VerifyNotDisposed ();
        return InnerRef.CreateConfigForm ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IEffectRenderer CreateRenderer (Type interfaceType)
    {
        this.VerifyNotDisposed ();
        return InnerRef.CreateRenderer (interfaceType);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public TRenderer CreateRenderer<TRenderer> ()
        where TRenderer : class, IEffectRenderer
    {
        this.VerifyNotDisposed ();
        return InnerRef.CreateRenderer<TRenderer> ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Initialize (IServiceProvider services, IEffectEnvironment2 environment)
    {
        this.VerifyNotDisposed ();
        InnerRef.Initialize (services, environment);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public bool IsRendererAvailable (Type interfaceType)
    {
        this.VerifyNotDisposed ();
        return InnerRef.IsRendererAvailable (interfaceType);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public bool IsRendererAvailable<TRenderer> ()
        where TRenderer : class, IEffectRenderer
    {
        this.VerifyNotDisposed ();
        return InnerRef.IsRendererAvailable<TRenderer> ();
    }

    IColorContext ISupportBitmapEffectRenderer.GetRenderColorContext (in PixelFormat pixelFormat)
    {
        // Interface calls arrive here and go through the public method, which runs the disposal
        // check before forwarding.
        return this.GetRenderColorContext (in pixelFormat);
    }

    unsafe void ISupportBitmapEffectRenderer.Render (
        void* pBuffer,
        int bufferStride,
        nint bufferSize,
        in PixelFormat bufferPixelFormat,
        RectInt32 renderRect)
    {
        // Render is routed the same way: the interface entry delegates to the public unsafe
        // Render, so the check and forwarding live in one place.
        this.Render (pBuffer, bufferStride, bufferSize, in bufferPixelFormat, renderRect);
    }
}
