/*
 * Wraps an IGpuEffect2 object so that each member first runs the proxy's VerifyNotDisposed check
 * and then forwards the call unchanged to InnerRef, the wrapped reference held by the
 * ObjectRefProxy base. The wrapped object is checked once at construction with
 * IsDisposedExtensions. After that, each property read or method call checks the proxy. Results
 * come back from InnerRef as they are, so environments, forms and renderers handed out are not
 * wrapped by this class.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu.Proxies;

internal sealed class IGpuEffect2Proxy
    : ObjectRefProxy<IGpuEffect2>, IGpuEffect2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGpuEffect2Proxy(IGpuEffect2 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // C# runs base(...) first, so objectRef is already stored by this point. This check
        // rejects a wrapped object that is already disposed when the proxy is made.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    /// <summary>
    /// The public Environment gives the IGpuEffectEnvironment2 form. The explicit IGpuEffect and
    /// IEffect members below give the older environment types to callers holding those interfaces.
    /// </summary>
    public IGpuEffectEnvironment2 Environment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Environment;
        }
    }

    #region IGpuEffect Members

    IGpuEffectEnvironment IGpuEffect.Environment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast makes the call bind to IGpuEffect's own Environment member, whose type
            // differs from the IGpuEffectEnvironment2 member that InnerRef exposes directly.
            return ((IGpuEffect)InnerRef).Environment;
        }
    }

    public IGpuEffectOptions Options
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Options;
        }
    }

    #endregion

    #region IEffect Members

    public IEffectInfo2 EffectInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.EffectInfo;
        }
    }

    IEffectEnvironment IEffect.Environment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IEffect)InnerRef).Environment;
        }
    }

    IEffectOptions IEffect.Options
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IEffect)InnerRef).Options;
        }
    }

    public IServiceProvider Services
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Services;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectConfigForm CreateConfigForm()
    {
        VerifyNotDisposed();
        return InnerRef.CreateConfigForm();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectRenderer CreateRenderer(Type interfaceType)
    {
        VerifyNotDisposed();
        return InnerRef.CreateRenderer(interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TRenderer CreateRenderer<TRenderer>() where TRenderer : class, IEffectRenderer
    {
        VerifyNotDisposed();
        return InnerRef.CreateRenderer<TRenderer>();
    }

    /// <summary>
    /// Arguments go straight to InnerRef. The proxy adds no null or call-order checks of its own,
    /// so any such rules are those of the wrapped effect.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Initialize(IServiceProvider services, IEffectEnvironment2 environment)
    {
        VerifyNotDisposed();
        InnerRef.Initialize(services, environment);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsRendererAvailable(Type interfaceType)
    {
        VerifyNotDisposed();
        return InnerRef.IsRendererAvailable(interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsRendererAvailable<TRenderer>() where TRenderer : class, IEffectRenderer
    {
        VerifyNotDisposed();
        return InnerRef.IsRendererAvailable<TRenderer>();
    }

    #endregion
}
