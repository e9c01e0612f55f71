/*
 * Proxy factories and proxies for the dynamic-image object refs. Each factory's CreateProxy casts
 * the given IObjectRef to its interface and wraps it in the matching proxy with the given options;
 * the cast throws if the ref is of another type. Each proxy constructor checks that the wrapped
 * ref is not disposed. Every proxy member first calls VerifyNotDisposed on the proxy itself and
 * then forwards to InnerRef, so disposal is checked before any call reaches the inner object.
 */
using System;
using System.Runtime.CompilerServices;

using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IOutputEffectHostProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException if objectRef does not implement
            // IOutputEffectHost.
            return new IOutputEffectHostProxy((DynamicImage.Impl.IOutputEffectHost)objectRef, proxyOptions);
        }
    }

    internal sealed class IOutputEffectHostProxy
        : ObjectRefProxy<DynamicImage.Impl.IOutputEffectHost>,
        DynamicImage.Impl.IOutputEffectHost
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IOutputEffectHostProxy(
            DynamicImage.Impl.IOutputEffectHost objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped ref is checked here, so a disposed ref is rejected when the proxy is
            // built rather than on first member access.
            objectRef.VerifyNotDisposed();
        }

        public DynamicImage.Impl Owner
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The proxy's own disposal state is checked before InnerRef is touched; the same
                // pattern repeats in every member below.
                VerifyNotDisposed();
                return InnerRef.Owner;
            }
        }
    }

    internal sealed class IBitmapImageProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Casts to IBitmapImage; a ref of another type throws InvalidCastException before any
            // proxy is created.
            return new IBitmapImageProxy((IBitmapImage)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapImageProxy
        : ObjectRefProxy<IBitmapImage>,
        IBitmapImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapImageProxy(IBitmapImage objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// Passes the caller's pointer straight to the inner object and returns its HRESULT
        /// unchanged; the proxy adds only the disposal check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        public AlphaMode AlphaMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.AlphaMode;
            }
        }

        public IDeviceColorContext ColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorContext;
            }
        }

        /// <summary>
        /// Explicit implementation that, like the other members, checks disposal and then forwards
        /// through a cast of InnerRef to IInternalImpl.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly() { VerifyNotDisposed(); ((IInternalImpl)InnerRef).InternalImplementationOnly(); }
    }

    internal sealed class IBufferedImageProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Same pattern as the other factories: cast to IBufferedImage, then wrap with the
            // given options.
            return new IBufferedImageProxy((IBufferedImage)objectRef, proxyOptions);
        }
    }

    internal sealed class IBufferedImageProxy
        : ObjectRefProxy<IBufferedImage>,
        IBufferedImage
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBufferedImageProxy(IBufferedImage objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Forwards to the inner object's IInternalImpl implementation after the disposal check, as
        /// in IBitmapImageProxy.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly() { VerifyNotDisposed(); ((IInternalImpl)InnerRef).InternalImplementationOnly(); }
    }

    internal sealed class ICustomImageProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Casts to ICustomImage and wraps it; a mismatched ref throws InvalidCastException.
            return new ICustomImageProxy((ICustomImage)objectRef, proxyOptions);
        }
    }
}
