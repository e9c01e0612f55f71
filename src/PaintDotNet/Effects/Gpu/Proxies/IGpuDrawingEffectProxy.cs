/*
 * Wraps an IGpuDrawingEffect so that every property and method first checks that the proxy is not
 * disposed, then forwards unchanged to the wrapped object, InnerRef. The class also implements
 * IGpuImageEffect, IGpuEffect2, IGpuEffect and IEffect. Where these declare Options or Environment
 * with different types, explicit implementations cast InnerRef to the matching interface so the
 * wrapped object's own member for that interface answers. Dispose and InnerRef come from the
 * ObjectRefProxy base, since neither is defined here.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Effects.Gpu.Proxies
{
    internal sealed class IGpuDrawingEffectProxy
        : ObjectRefProxy<IGpuDrawingEffect>
        , IGpuDrawingEffect
        , IGpuImageEffect
        , IGpuEffect2
        , IGpuEffect
        , IEffect
        , IObjectRef
        , IDisposable
        , IIsDisposed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGpuDrawingEffectProxy(
            IGpuDrawingEffect objectRef,
            ObjectRefProxyOptions proxyOptions
        )
            : base(objectRef, proxyOptions)
        {
            // This checks the wrapped object, not the proxy, and runs only after the base
            // constructor has received objectRef and proxyOptions.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The drawing-effect Options is the public one. Callers that reach the proxy through
        /// IGpuImageEffect, IGpuEffect or IEffect get the explicit forwards below instead.
        /// </summary>
        public IGpuDrawingEffectOptions Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Options;
            }
        }

        IGpuImageEffectOptions IGpuImageEffect.Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                // Casting to IGpuImageEffect selects the wrapped object's implementation for that
                // interface. If it uses explicit implementations, this may differ from its
                // drawing-effect Options.
                return ((IGpuImageEffect)(this.InnerRef)).Options;
            }
        }

        /// <summary>
        /// The public property returns the drawing effect's IGpuEffectEnvironment2. IGpuEffect and
        /// IEffect callers get the explicit forwards that follow.
        /// </summary>
        public IGpuEffectEnvironment2 Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Environment;
            }
        }

        IGpuEffectEnvironment IGpuEffect.Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return ((IGpuEffect)(this.InnerRef)).Environment;
            }
        }

        IGpuEffectOptions IGpuEffect.Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return ((IGpuEffect)(this.InnerRef)).Options;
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

        public IServiceProvider Services
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Services;
            }
        }

        /// <summary>
        /// Methods forward the same way as properties: a disposed check on the proxy, then the same
        /// call on InnerRef. Arguments pass through with no null checks added here.
        /// </summary>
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

        /// <summary>
        /// The generic form forwards as generic instead of calling the Type overload, so the
        /// wrapped object decides how its two overloads relate.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TRenderer CreateRenderer<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            this.VerifyNotDisposed();
            return this.InnerRef.CreateRenderer<TRenderer>();
        }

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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRendererAvailable<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            this.VerifyNotDisposed();
            return this.InnerRef.IsRendererAvailable<TRenderer>();
        }
    }
}
