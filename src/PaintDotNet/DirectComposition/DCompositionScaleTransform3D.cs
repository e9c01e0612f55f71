/*
 * Wraps a native DirectComposition 3D scale transform as a managed object reference under
 * DCompositionTransform3D, exposed as ICompositionScaleTransform3D. A wrapper comes either from a
 * typed pointer through Create or from an IUnknown through TryCreate, which queries for the
 * interface and returns null when it is not supported. The proxy pair does the same for a proxy
 * that wraps another object reference. Members reach the native object through a stack-only
 * SelfHandle that checks disposal and holds the wrapper alive.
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
    [ComObjectRefImpl<IDCompositionScaleTransform3D>]
    internal unsafe class DCompositionScaleTransform3D:
        DCompositionTransform3D,
        ICompositionScaleTransform3D
    {
        /// <summary>
        /// The 3D scale-transform pointer is passed to the base as a 3D transform pointer, since
        /// the scale interface derives from it.
        /// </summary>
        public DCompositionScaleTransform3D(
            IDCompositionScaleTransform3D* pObject)
            : base(
                (IDCompositionTransform3D*)pObject)
        {
        }

        /// <summary>
        /// Replaces the inherited handle accessor with one typed for the 3D scale transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionScaleTransform3D Create(
            IDCompositionScaleTransform3D* pObject)
        {
            return new DCompositionScaleTransform3D(
                pObject);
        }

        internal static DCompositionScaleTransform3D? TryCreate(
            IUnknown* pUnknown)
        {
            using var dCompositionScaleTransform3D = default(ComPtr<IDCompositionScaleTransform3D>);
            // The reference added by QueryInterface lives in the ComPtr and is released when the
            // using scope ends, on both the success and failure paths.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionScaleTransform3D>(), (void**)dCompositionScaleTransform3D.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                // The wrapper receives the pointer through Get, which adds no reference of its
                // own.
                return Create(
                    dCompositionScaleTransform3D.Get());
            }

            // A failed query is reported as null rather than thrown.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionScaleTransform3D* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionScaleTransform3DProxy(
                innerRef,
                pObject,
                proxyOptions);
        }


        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = default(ComPtr<IDCompositionScaleTransform3D>);
            // The same query as TryCreate, but a match builds a proxy around innerRef.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionScaleTransform3D>(), (void**)pObject.GetAddressOf());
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
            private readonly DCompositionScaleTransform3D self;

            public IDCompositionScaleTransform3D* pDCompositionScaleTransform3D
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionScaleTransform3D*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionScaleTransform3D self)
            {
                // Rejects a disposed wrapper before any pointer can be read from it.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Holds the wrapper reachable until the end of the handle's scope, so it outlives
                // every use of the pointer fetched above.
                GC.KeepAlive(self);
            }
        }
    }
}
