/*
 * Wraps a native DirectComposition surface factory as a managed object reference directly on
 * ComObjectRef, exposed as ICompositionSurfaceFactory. TryCreate and TryCreateProxy query an
 * IUnknown for the factory interface and return null when it is absent. On success they pass the
 * typed pointer to Create or CreateProxy. SelfHandle scopes access to the native pointer, checking
 * disposal first and keeping the wrapper reachable until disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionSurfaceFactory>]
    internal unsafe class DCompositionSurfaceFactory
        : ComObjectRef,
        ICompositionSurfaceFactory
    {
        /// <summary>
        /// The factory pointer is stored through the base as plain IUnknown, which every COM
        /// interface extends.
        /// </summary>
        public DCompositionSurfaceFactory(
            IDCompositionSurfaceFactory* pObject)
            : base(
                (IUnknown*)pObject)
        {
        }

        /// <summary>
        /// Gives this class a handle typed for the factory interface in place of the base one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionSurfaceFactory Create(
            IDCompositionSurfaceFactory* pObject)
        {
            return new DCompositionSurfaceFactory(
                pObject);
        }

        internal static DCompositionSurfaceFactory? TryCreate(
            IUnknown* pUnknown)
        {
            using var dCompositionSurfaceFactory = default(ComPtr<IDCompositionSurfaceFactory>);
            // The reference that QueryInterface adds is held by the ComPtr and released when the
            // using scope ends, whether or not the query succeeded.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionSurfaceFactory>(), (void**)dCompositionSurfaceFactory.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                // Get provides the raw pointer to Create without an AddRef.
                return Create(
                    dCompositionSurfaceFactory.Get());
            }

            // When the object is not a surface factory or the query fails, the caller receives
            // null.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionSurfaceFactory* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionSurfaceFactoryProxy(
                innerRef,
                pObject,
                proxyOptions);
        }


        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = default(ComPtr<IDCompositionSurfaceFactory>);
            // Repeats the TryCreate query but builds a proxy around innerRef on success.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionSurfaceFactory>(), (void**)pObject.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                return CreateProxy(
                    innerRef,
                    pObject.Get(),
                    proxyOptions);
            }

            return null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionSurfaceFactory self;

            public IDCompositionSurfaceFactory* pDCompositionSurfaceFactory
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionSurfaceFactory*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionSurfaceFactory self)
            {
                // Stops a disposed wrapper before any handle is created.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable through the end of the using block, covering all use
                // of the borrowed pointer.
                GC.KeepAlive(self);
            }
        }
    }
}
