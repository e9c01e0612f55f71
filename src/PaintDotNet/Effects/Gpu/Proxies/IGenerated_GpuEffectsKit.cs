/*
 * Wraps two GPU effect interfaces in proxy objects that guard every call. Each factory casts the
 * IObjectRef it receives to the target interface and constructs the matching proxy. The proxy
 * constructor checks that the wrapped object is not disposed. Each member then calls
 * VerifyNotDisposed on the proxy before forwarding to InnerRef with the same arguments and result.
 * When several interfaces declare a member under one name, it is forwarded once per interface, and
 * each explicit implementation casts InnerRef to that interface so the inner object's own
 * implementation for that level runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu.Proxies
{
    /// <summary>
    /// The cast throws InvalidCastException when objectRef does not implement
    /// IGpuEffectSelectionInfo2, so this factory must only receive matching objects.
    /// </summary>
    internal sealed class IGpuEffectSelectionInfo2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IGpuEffectSelectionInfo2Proxy((IGpuEffectSelectionInfo2)objectRef, proxyOptions);
    }

    internal sealed class IGpuEffectSelectionInfo2Proxy
        : ObjectRefProxy<IGpuEffectSelectionInfo2>,
          IGpuEffectSelectionInfo2
    {
        /// <summary>
        /// The base constructor runs before this body, so the wrapped reference is already stored
        /// when the inner object is checked here at creation time.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGpuEffectSelectionInfo2Proxy(IGpuEffectSelectionInfo2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IGpuEffectInputImage MaskImage
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskImage;
            }
        }

        public Direct2D1.IGeometry Geometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Geometry;
            }
        }

        /// <summary>
        /// In the base interface MaskImage is an IDeviceImage, not an IGpuEffectInputImage. Casting
        /// InnerRef to IGpuEffectSelectionInfo calls the inner object's implementation for that
        /// interface rather than the public property above.
        /// </summary>
        Direct2D1.IDeviceImage IGpuEffectSelectionInfo.MaskImage
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IGpuEffectSelectionInfo)InnerRef).MaskImage;
            }
        }

        /// <summary>
        /// Eager and lazy forms are forwarded separately and nothing is cached here, so each read
        /// reaches the inner object.
        /// </summary>
        public GeometryList GeometryList
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.GeometryList;
            }
        }

        public Result<GeometryList> GeometryListLazy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.GeometryListLazy;
            }
        }

        public IEffectInputBitmap<ColorAlpha8> MaskBitmap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskBitmap;
            }
        }

        public IEffectInputBitmap<ColorAlpha8> MaskBitmapAliased
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskBitmapAliased;
            }
        }

        public Result<IBitmapSource<ColorAlpha8>> MaskBitmapAliasedLazyInternal
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskBitmapAliasedLazyInternal;
            }
        }

        public IEffectInputBitmap<ColorAlpha8> MaskBitmapHQAA
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskBitmapHQAA;
            }
        }

        public Result<IBitmapSource<ColorAlpha8>> MaskBitmapHQAALazyInternal
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskBitmapHQAALazyInternal;
            }
        }

        public Result<IBitmapSource<ColorAlpha8>> MaskBitmapLazyInternal
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaskBitmapLazyInternal;
            }
        }

        public RectInt32 RenderBounds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RenderBounds;
            }
        }

        public IReadOnlyList<RectInt32> RenderScans
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RenderScans;
            }
        }

        public Result<IReadOnlyList<RectInt32>> RenderScansAliasedLazy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RenderScansAliasedLazy;
            }
        }

        public Result<IReadOnlyList<RectInt32>> RenderScansHQAALazy
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RenderScansHQAALazy;
            }
        }

        /// <summary>
        /// The proxy keeps no record of whether antialiasing was initialized, so every call,
        /// including the Try form below, goes to the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InitializeAntialiasing(bool useHQAA)
        {
            VerifyNotDisposed();
            InnerRef.InitializeAntialiasing(useHQAA);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryInitializeAntialiasing(bool useHQAA)
        {
            VerifyNotDisposed();
            return InnerRef.TryInitializeAntialiasing(useHQAA);
        }

        /// <summary>
        /// This explicit implementation is reachable only through an IInternalImpl reference, and
        /// it forwards after the same disposal check as every other member.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

    }

    /// <summary>
    /// This follows the selection factory's pattern: a reference that is not an IGpuImageEffect
    /// fails the cast with InvalidCastException.
    /// </summary>
    internal sealed class IGpuImageEffectProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IGpuImageEffectProxy((IGpuImageEffect)objectRef, proxyOptions);
    }

    internal sealed class IGpuImageEffectProxy
        : ObjectRefProxy<IGpuImageEffect>,
          IGpuImageEffect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGpuImageEffectProxy(IGpuImageEffect objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Options and Environment exist at three levels, IGpuImageEffect, IGpuEffect and IEffect,
        /// each with its own return type. The public ones return the narrowest types, and the
        /// explicit ones below cast InnerRef to the matching interface.
        /// </summary>
        public IGpuImageEffectOptions Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Options;
            }
        }

        public IGpuEffectEnvironment2 Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Environment;
            }
        }

        IGpuEffectEnvironment IGpuEffect.Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IGpuEffect)InnerRef).Environment;
            }
        }

        IGpuEffectOptions IGpuEffect.Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IGpuEffect)InnerRef).Options;
            }
        }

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

        /// <summary>
        /// The Type and generic overloads are forwarded independently, so the generic one does not
        /// route through the Type one, and the inner object's own generic implementation runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectRenderer CreateRenderer(Type interfaceType)
        {
            VerifyNotDisposed();
            return InnerRef.CreateRenderer(interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TRenderer CreateRenderer<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            VerifyNotDisposed();
            return InnerRef.CreateRenderer<TRenderer>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Initialize(IServiceProvider services, IEffectEnvironment2 environment)
        {
            VerifyNotDisposed();
            InnerRef.Initialize(services, environment);
        }

        /// <summary>
        /// Both availability checks mirror the two CreateRenderer overloads and are likewise
        /// forwarded separately.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRendererAvailable(Type interfaceType)
        {
            VerifyNotDisposed();
            return InnerRef.IsRendererAvailable(interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRendererAvailable<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            VerifyNotDisposed();
            return InnerRef.IsRendererAvailable<TRenderer>();
        }

    }
}
