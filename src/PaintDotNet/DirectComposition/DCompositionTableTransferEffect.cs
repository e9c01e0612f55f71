/*
 * Wraps a native DirectComposition table transfer effect as a managed object reference under
 * DCompositionFilterEffect, exposed as ICompositionTableTransferEffect. A wrapper is built from a
 * typed pointer through Create, or from an IUnknown through TryCreate, which queries for the
 * interface and yields null if the object lacks it. CreateProxy and TryCreateProxy apply the same
 * logic to produce a proxy over another object reference. Members obtain the native pointer only
 * through SelfHandle, which checks disposal and holds the wrapper alive until it is disposed.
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
    [ComObjectRefImpl<IDCompositionTableTransferEffect>]
    internal unsafe class DCompositionTableTransferEffect
        : DCompositionFilterEffect,
        ICompositionTableTransferEffect
    {
        /// <summary>
        /// The table-transfer pointer is given to the base as a filter-effect pointer, since its
        /// interface extends the filter-effect interface.
        /// </summary>
        public DCompositionTableTransferEffect(
            IDCompositionTableTransferEffect* pObject)
            : base(
                (IDCompositionFilterEffect*)pObject)
        {
        }

        /// <summary>
        /// Hides the inherited handle accessor to return one typed for the table transfer effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionTableTransferEffect Create(
            IDCompositionTableTransferEffect* pObject)
        {
            return new DCompositionTableTransferEffect(
                pObject);
        }

        internal static DCompositionTableTransferEffect? TryCreate(
            IUnknown* pUnknown)
        {
            using var dCompositionTableTransferEffect = default(ComPtr<IDCompositionTableTransferEffect>);
            // QueryInterface stores an added reference in the ComPtr, and the using declaration
            // releases it at method exit on every path.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionTableTransferEffect>(), (void**)dCompositionTableTransferEffect.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                // Create takes the raw pointer from Get, which adds no reference.
                return Create(
                    dCompositionTableTransferEffect.Get());
            }

            // Any failing HRESULT from the query, including an unsupported interface, is returned
            // as null instead of an exception.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionTableTransferEffect* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionTableTransferEffectProxy(
                innerRef,
                pObject,
                proxyOptions);
        }


        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = default(ComPtr<IDCompositionTableTransferEffect>);
            // The same query as TryCreate, except that success yields a proxy wrapping innerRef.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionTableTransferEffect>(), (void**)pObject.GetAddressOf());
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
            private readonly DCompositionTableTransferEffect self;

            public IDCompositionTableTransferEffect* pDCompositionTableTransferEffect
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionTableTransferEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionTableTransferEffect self)
            {
                // A disposed wrapper is rejected here, so native calls never begin on it.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the handle is disposed, so the garbage
                // collector cannot reclaim it while the borrowed pointer is in use.
                GC.KeepAlive(self);
            }
        }
    }
}
