/*
 * Wraps an IGpuEffect so each property and method checks that the proxy is not disposed, then
 * forwards to the wrapped object, InnerRef, returning its result unchanged. IGpuEffect's
 * Environment and Options are the public members. IEffect declares members with the same names but
 * its own types, so those are implemented explicitly and reach the wrapped object through an
 * IEffect cast. The wrapped object's disposed state is checked once, at construction.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Effects.Gpu.Proxies
{
    internal sealed class IGpuEffectProxy
        : ObjectRefProxy<IGpuEffect>
        , IGpuEffect
        , IEffect
        , IObjectRef
        , IDisposable
        , IIsDisposed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGpuEffectProxy(
            IGpuEffect objectRef,
            ObjectRefProxyOptions proxyOptions
        )
            : base(objectRef, proxyOptions)
        {
            // This checks the argument rather than the proxy, and only after the base constructor
            // has run.
            objectRef.VerifyNotDisposed();
        }

        public IGpuEffectEnvironment Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Environment;
            }
        }

        public IGpuEffectOptions Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Options;
            }
        }


        public IEffectInfo2 EffectInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.EffectInfo;
            }
        }

        IEffectEnvironment IEffect.Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                // The cast lets the wrapped object's own IEffect implementation answer, which need
                // not return the same object as its IGpuEffect Environment.
                return ((IEffect)(this.InnerRef)).Environment;
            }
        }

        IEffectOptions IEffect.Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return ((IEffect)(this.InnerRef)).Options;
            }
        }

        /// <summary>
        /// One public Services covers every interface here that declares a member with this
        /// signature.
        /// </summary>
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
        public IEffectRenderer CreateRenderer(Type interfaceType)
        {
            this.VerifyNotDisposed();
            return this.InnerRef.CreateRenderer(interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TRenderer CreateRenderer<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            this.VerifyNotDisposed();
            return this.InnerRef.CreateRenderer<TRenderer>();
        }

        /// <summary>
        /// Both arguments are passed on exactly as given; the proxy keeps neither of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Initialize(IServiceProvider services, IEffectEnvironment2 environment)
        {
            this.VerifyNotDisposed();
            this.InnerRef.Initialize(services, environment);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRendererAvailable(Type interfaceType)
        {
            this.VerifyNotDisposed();
            return this.InnerRef.IsRendererAvailable(interfaceType);
        }

        /// <summary>
        /// As with CreateRenderer, the generic overload forwards as generic, leaving the wrapped
        /// object to decide how it relates to the Type overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRendererAvailable<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            this.VerifyNotDisposed();
            return this.InnerRef.IsRendererAvailable<TRenderer>();
        }
    }
}
