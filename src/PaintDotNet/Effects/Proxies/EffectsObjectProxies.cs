/*
 * Wraps effect objects in proxy classes that implement the same interfaces and forward every
 * member to the wrapped object, InnerRef, after checking that the proxy itself has not been
 * disposed. Each proxy is paired with a factory whose CreateProxy takes an untyped IObjectRef plus
 * options, casts it to the proxy's interface and builds the proxy. Code holding only a factory can
 * therefore produce the right wrapper. Construction also checks that the wrapped object is not
 * disposed. Some interfaces inherit a same-named member with a different type; for those, the
 * proxy adds an explicit implementation that casts InnerRef to the base interface and forwards
 * there.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies
{
    /// <summary>
    /// The factories keep no state; each call builds a new proxy around the given object.
    /// </summary>
    internal sealed class IBitmapEffectProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef is some other non-null type, so
            // a factory must only receive objects of its proxy's interface.
            return new IBitmapEffectProxy((IBitmapEffect)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Forwards the IBitmapEffect members and the IEffect members they hide. Results come back
    /// exactly as InnerRef returns them; this proxy adds no further wrapping.
    /// </summary>
    internal sealed class IBitmapEffectProxy
        : ObjectRefProxy<IBitmapEffect>,
        IBitmapEffect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEffectProxy(
            IBitmapEffect objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // This checks the wrapped object rather than the proxy, so an already disposed object
            // is caught when the proxy is built, not only at first use.
            objectRef.VerifyNotDisposed();
        }

        public IBitmapEffectEnvironment Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Every member checks the proxy's own disposal state before touching InnerRef. A
                // disposed proxy is therefore caught even if the wrapped object is not disposed.
                VerifyNotDisposed();
                return InnerRef.Environment;
            }
        }

        public IBitmapEffectOptions Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Options;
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

        /// <summary>
        /// IBitmapEffect's public Environment has type IBitmapEffectEnvironment, so IEffect's
        /// IEffectEnvironment-typed Environment needs its own explicit slot. Casting InnerRef to
        /// IEffect sends the call to the wrapped object's IEffect implementation, not its
        /// IBitmapEffect one.
        /// </summary>
        IEffectEnvironment IEffect.Environment
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IEffect)InnerRef).Environment;
            }
        }

        /// <summary>
        /// Same split as Environment above, for IEffect's IEffectOptions-typed Options.
        /// </summary>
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
        /// Both the Type-based and generic CreateRenderer overloads forward unchanged. The renderer
        /// returned is whatever InnerRef creates, not a proxy made here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectRenderer CreateRenderer(
            Type interfaceType)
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

        /// <summary>
        /// Services and environment go straight to the wrapped effect; the proxy keeps no copy of
        /// either.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Initialize(
            IServiceProvider services,
            IEffectEnvironment2 environment)
        {
            VerifyNotDisposed();
            InnerRef.Initialize(services, environment);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRendererAvailable(
            Type interfaceType)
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

    internal sealed class IBitmapEffectDocumentInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapEffectDocumentInfoProxy((IBitmapEffectDocumentInfo)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Forwards the document info members. IEffectDocumentInfo's members that differ in type, such
    /// as Layers and the bitmap getters, get explicit implementations.
    /// </summary>
    internal sealed class IBitmapEffectDocumentInfoProxy
        : ObjectRefProxy<IBitmapEffectDocumentInfo>,
        IBitmapEffectDocumentInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEffectDocumentInfoProxy(
            IBitmapEffectDocumentInfo objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IReadOnlyList<IBitmapEffectLayerInfo> Layers
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Layers;
            }
        }

        public IColorContext ColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorContext;
            }
        }

        public IColorContext ColorContextLinear
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorContextLinear;
            }
        }

        public IColorProfile ColorProfile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorProfile;
            }
        }

        public IColorProfile ColorProfileLinear
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorProfileLinear;
            }
        }

        /// <summary>
        /// IEffectDocumentInfo.Layers lists IEffectLayerInfo while the public property lists
        /// IBitmapEffectLayerInfo. The cast routes this read to the inner object's
        /// IEffectDocumentInfo.Layers.
        /// </summary>
        IReadOnlyList<IEffectLayerInfo> IEffectDocumentInfo.Layers
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IEffectDocumentInfo)InnerRef).Layers;
            }
        }

        public IEffectDocumentMetadata Metadata
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Metadata;
            }
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public Resolution Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        /// <summary>
        /// Obsolete with error set to true makes any direct call a compile error unless the caller
        /// is itself obsolete. The explicit implementation at the end of the class is marked the
        /// same way, so it can still call this.
        /// </summary>
        [Obsolete("", true)]
        public IEffectInputBitmap GetBitmap(
            in PixelFormat pixelFormat)
        {
            VerifyNotDisposed();
            return InnerRef.GetBitmap(in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectInputBitmap GetCompositeBitmap(
            in PixelFormat pixelFormat)
        {
            VerifyNotDisposed();
            return InnerRef.GetCompositeBitmap(in pixelFormat);
        }

        /// <summary>
        /// The IBitmapSource is passed back as InnerRef returns it; the proxy only adds the
        /// disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource GetCompositeBitmapInternalNoAddRef()
        {
            VerifyNotDisposed();
            return InnerRef.GetCompositeBitmapInternalNoAddRef();
        }

        /// <summary>
        /// IInternalImpl's member is implemented explicitly and forwards to the inner object's own
        /// explicit implementation, reached through the cast.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Delegates to the public GetCompositeBitmap, so the disposal check runs once there
        /// instead of being repeated here.
        /// </summary>
        IEffectInputBitmap IEffectDocumentInfo.GetCompositeBitmap(in PixelFormat pixelFormat)
        {
            return GetCompositeBitmap(in pixelFormat);
        }

        /// <summary>
        /// Delegates to the public obsolete GetBitmap; being obsolete itself is what lets it
        /// compile the call.
        /// </summary>
        [Obsolete("", true)]
        IEffectInputBitmap IEffectDocumentInfo.GetBitmap(in PixelFormat pixelFormat)
        {
            return GetBitmap(in pixelFormat);
        }
    }

    internal sealed class IBitmapEffectEnvironmentProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapEffectEnvironmentProxy((IBitmapEffectEnvironment)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Forwards the environment members. Here PrimaryColor and SecondaryColor are ManagedColor,
    /// while IEffectEnvironment's versions are ColorBgra32, so the old-typed ones are implemented
    /// explicitly.
    /// </summary>
    internal sealed class IBitmapEffectEnvironmentProxy
        : ObjectRefProxy<IBitmapEffectEnvironment>,
        IBitmapEffectEnvironment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEffectEnvironmentProxy(
            IBitmapEffectEnvironment objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // As in the other proxies, the wrapped environment is checked once here and the proxy
            // is checked on each member access.
            objectRef.VerifyNotDisposed();
        }

        public IBitmapEffectDocumentInfo Document
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Document;
            }
        }

        public IImagingFactory ImagingFactory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ImagingFactory;
            }
        }

        public IBitmapEffectSelectionInfo Selection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Selection;
            }
        }

        /// <summary>
        /// Returns the inner object's ManagedColor unchanged; no conversion happens in the proxy.
        /// </summary>
        public ManagedColor PrimaryColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PrimaryColor;
            }
        }

        public ManagedColor SecondaryColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SecondaryColor;
            }
        }

        public float BrushSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BrushSize;
            }
        }

        /// <summary>
        /// IEffectEnvironment.Document is typed IEffectDocumentInfo, unlike the public
        /// IBitmapEffectDocumentInfo property. The cast makes it read the inner object's
        /// implementation for that interface.
        /// </summary>
        IEffectDocumentInfo IEffectEnvironment.Document
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IEffectEnvironment)InnerRef).Document;
            }
        }

        /// <summary>
        /// Reading through (IEffectEnvironment)InnerRef returns the inner object's own ColorBgra32
        /// value for the old interface. It is not a conversion of the ManagedColor property above.
        /// </summary>
        [Obsolete("", true)]
        ColorBgra32 IEffectEnvironment.PrimaryColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IEffectEnvironment)InnerRef).PrimaryColor;
            }
        }

        [Obsolete("", true)]
        ColorBgra32 IEffectEnvironment.SecondaryColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IEffectEnvironment)InnerRef).SecondaryColor;
            }
        }

        /// <summary>
        /// Selection follows the same split: the public property is IBitmapEffectSelectionInfo, and
        /// this explicit one reaches the inner IEffectSelectionInfo version.
        /// </summary>
        IEffectSelectionInfo IEffectEnvironment.Selection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IEffectEnvironment)InnerRef).Selection;
            }
        }

        /// <summary>
        /// The index is returned as InnerRef reports it; the proxy performs no range check against
        /// the document's layers.
        /// </summary>
        public int SourceLayerIndex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SourceLayerIndex;
            }
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    internal sealed class IBitmapEffectLayerInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapEffectLayerInfoProxy((IBitmapEffectLayerInfo)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Forwards layer properties and bitmap access. The public GetBitmap serves as the body for
    /// IEffectLayerInfo's explicit one too.
    /// </summary>
    internal sealed class IBitmapEffectLayerInfoProxy
        : ObjectRefProxy<IBitmapEffectLayerInfo>,
        IBitmapEffectLayerInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEffectLayerInfoProxy(
            IBitmapEffectLayerInfo objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Each property getter checks the proxy and then reads the inner value afresh, so nothing
        /// read through the proxy is cached.
        /// </summary>
        public LayerBlendMode BlendMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BlendMode;
            }
        }

        public IColorProfile ColorProfile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorProfile;
            }
        }

        public IColorProfile ColorProfileLinear
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorProfileLinear;
            }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Name;
            }
        }

        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }
        }

        public bool Visible
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Visible;
            }
        }

        /// <summary>
        /// Unlike most members, this one calls InnerRef through a cast to IEffectLayerInfo, so the
        /// call lands on the inner object's IEffectLayerInfo.GetBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectInputBitmap GetBitmap(
            in PixelFormat pixelFormat)
        {
            VerifyNotDisposed();
            return ((IEffectLayerInfo)InnerRef).GetBitmap(in pixelFormat);
        }

        /// <summary>
        /// The IBitmapSource is handed back exactly as InnerRef returns it; the proxy does nothing
        /// beyond the disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource GetBitmapInternalNoAddRef()
        {
            VerifyNotDisposed();
            return InnerRef.GetBitmapInternalNoAddRef();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Delegates to the public GetBitmap, so both paths share one disposal check and the same
        /// forwarded call.
        /// </summary>
        IEffectInputBitmap IEffectLayerInfo.GetBitmap(in PixelFormat pixelFormat)
        {
            return GetBitmap(in pixelFormat);
        }
    }
}
