/*
 * Wraps an IEffect<TToken> object reference in a proxy that checks for disposal before every call.
 * The factory casts the incoming IObjectRef and builds the proxy. The constructor checks that the
 * wrapped object is still alive. After that, each property and method checks the proxy itself,
 * then forwards to InnerRef with the same arguments and returns the inner result as is.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies;

internal sealed class IEffectProxyFactory<TToken>
    : ObjectRefProxyFactory
    where TToken : EffectConfigToken
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef does not implement IEffect<TToken>
        // for this TToken, so the factory must only receive matching objects.
        return new IEffectProxy<TToken> ((IEffect<TToken>)objectRef, proxyOptions);
    }
}

internal sealed class IEffectProxy<TToken>
    : ObjectRefProxy<IEffect<TToken>>,
      IEffect<TToken>
    where TToken : EffectConfigToken
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IEffectProxy (IEffect<TToken> objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // Checking the wrapped object here means a proxy is never built around an already disposed
        // target; later members check the proxy instead.
        objectRef.VerifyNotDisposed ();
    }

    public IEffectInfo2 EffectInfo
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            // Each member repeats this check first, so a call made after the proxy is disposed
            // fails before it reaches InnerRef.
            this.VerifyNotDisposed ();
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
        // Both arguments are forwarded unchanged; the proxy keeps no copy of the services or the
        // environment.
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
}
