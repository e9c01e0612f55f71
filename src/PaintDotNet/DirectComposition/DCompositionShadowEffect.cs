/*
 * Wraps a native DirectComposition shadow effect as a managed object reference under
 * DCompositionFilterEffect, exposed as ICompositionShadowEffect. Create wraps a pointer that is
 * already typed, while TryCreate queries an IUnknown for the shadow-effect interface and returns
 * null when the object does not provide it. CreateProxy and TryCreateProxy follow the same two
 * paths to build a proxy that wraps another object reference. Native calls are made through a
 * SelfHandle, which checks disposal on creation and keeps the wrapper alive until it is disposed.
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
    [ComObjectRefImpl<IDCompositionShadowEffect>]
    internal unsafe class DCompositionShadowEffect
        : DCompositionFilterEffect,
        ICompositionShadowEffect
    {
        /// <summary>
        /// The shadow-effect pointer is handed to the base as a filter-effect pointer, which its
        /// interface extends.
        /// </summary>
        public DCompositionShadowEffect(
            IDCompositionShadowEffect* pObject)
            : base(
                (IDCompositionFilterEffect*)pObject)
        {
        }

        /// <summary>
        /// Shadows the base accessor so the handle exposes the shadow-effect pointer type directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionShadowEffect Create(
            IDCompositionShadowEffect* pObject)
        {
            return new DCompositionShadowEffect(
                pObject);
        }

        internal static DCompositionShadowEffect? TryCreate(
            IUnknown* pUnknown)
        {
            using var dCompositionShadowEffect = default(ComPtr<IDCompositionShadowEffect>);
            // QueryInterface leaves an added reference in the ComPtr, which the using declaration
            // releases when the method exits, whatever the outcome.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionShadowEffect>(), (void**)dCompositionShadowEffect.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                // Get yields the raw pointer with no extra AddRef for Create.
                return Create(
                    dCompositionShadowEffect.Get());
            }

            // Failure of the query, such as an unsupported interface, maps to null.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionShadowEffect* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionShadowEffectProxy(
                innerRef,
                pObject,
                proxyOptions);
        }


        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = default(ComPtr<IDCompositionShadowEffect>);
            // Like TryCreate, except that a successful query creates a proxy around innerRef.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionShadowEffect>(), (void**)pObject.GetAddressOf());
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
            private readonly DCompositionShadowEffect self;

            public IDCompositionShadowEffect* pDCompositionShadowEffect
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionShadowEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionShadowEffect self)
            {
                // A disposed wrapper is refused here, before the handle can be used.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the handle is disposed, so collection cannot
                // overlap with use of the borrowed pointer.
                GC.KeepAlive(self);
            }
        }
    }
}
