/*
 * Wraps an IEffect so that each member first checks that this proxy is not disposed and then
 * forwards the call unchanged to the wrapped effect. Results, renderers included, come back
 * exactly as the wrapped effect returns them. The constructor also rejects an effect that is
 * already disposed.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

/// <summary>
/// Forwards every IEffect member to the wrapped effect, checking for disposal first.
/// </summary>
internal sealed class IEffectProxy
    : ObjectRefProxy<IEffect>,
      IEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectProxy(
        IEffect objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped effect at construction, so no proxy is made around a disposed effect.
        objectRef.VerifyNotDisposed();
    }

    public IEffectInfo2 EffectInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Checks this proxy's disposal, not the wrapped effect's; the wrapped effect itself is
            // checked only in the constructor.
            this.VerifyNotDisposed();
            return this.InnerRef.EffectInfo;
        }
    }

    public IEffectEnvironment Environment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Environment;
        }
    }

    public IEffectOptions Options
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Options;
        }
    }

    public IServiceProvider Services
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Services;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectConfigForm CreateConfigForm()
    {
        this.VerifyNotDisposed();
        return this.InnerRef.CreateConfigForm();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEffectRenderer CreateRenderer(
        Type interfaceType)
    {
        this.VerifyNotDisposed();
        // The renderer comes back from the wrapped effect as is; the proxy does not wrap it.
        return this.InnerRef.CreateRenderer(interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public TRenderer? CreateRenderer<TRenderer>()
        where TRenderer : class, IEffectRenderer
    {
        this.VerifyNotDisposed();
        // Can return null, passed on as the wrapped effect gives it.
        return this.InnerRef.CreateRenderer<TRenderer>();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Initialize(
        IServiceProvider services,
        IEffectEnvironment2 environment)
    {
        // Checking first means a disposed proxy throws before the wrapped effect receives the
        // services and environment.
        this.VerifyNotDisposed();
        this.InnerRef.Initialize(services, environment);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsRendererAvailable(
        Type interfaceType)
    {
        this.VerifyNotDisposed();
        // Forwards the query as is, so the answer is whatever the wrapped effect reports for that
        // interface type.
        return this.InnerRef.IsRendererAvailable(interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsRendererAvailable<TRenderer>()
        where TRenderer : class, IEffectRenderer
    {
        // The generic form calls the wrapped effect's generic overload rather than passing
        // typeof(TRenderer) to the Type overload.
        this.VerifyNotDisposed();
        return this.InnerRef.IsRendererAvailable<TRenderer>();
    }
}
