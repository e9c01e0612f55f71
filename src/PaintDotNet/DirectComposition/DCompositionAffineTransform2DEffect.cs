/*
 * Wraps a native DirectComposition affine 2-D transform effect as a managed filter-effect
 * reference. Create wraps a pointer that already has this interface. TryCreate first queries an
 * IUnknown and returns null when the query fails, and the proxy factories do the same around an
 * inner reference. Members reach the native pointer through SelfHandle, which checks disposal
 * first and keeps the wrapper alive until it is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionAffineTransform2DEffect>]
    internal unsafe class DCompositionAffineTransform2DEffect : DCompositionFilterEffect, ICompositionAffineTransform2DEffect
    {
        /// <summary>
        /// The pointer is upcast to the filter-effect interface for the base class; SelfHandle
        /// casts it back to the derived interface.
        /// </summary>
        public DCompositionAffineTransform2DEffect(IDCompositionAffineTransform2DEffect* pObject)
            : base((IDCompositionFilterEffect*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionAffineTransform2DEffect Create(IDCompositionAffineTransform2DEffect* pObject)
        {
            return new(pObject);
        }

        internal static DCompositionAffineTransform2DEffect? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompositionAffineTransform2DEffect> spObject = default;
            // The reference QueryInterface adds is released by spObject's using when the method
            // returns, after Create has wrapped the pointer.
            return
                pUnknown->QueryInterface(
                    riid: IDCompositionAffineTransform2DEffect.__uuidof(),
                    ppvObject: (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionAffineTransform2DEffect* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionAffineTransform2DEffectProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompositionAffineTransform2DEffect> spObject = default;
            return
                pUnknown->QueryInterface(
                    riid: IDCompositionAffineTransform2DEffect.__uuidof(),
                    ppvObject: (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionAffineTransform2DEffect self;

            /// <summary>
            /// Returns the pointer without AddRef, so it is only valid while the handle, and so the
            /// wrapper, is alive.
            /// </summary>
            public IDCompositionAffineTransform2DEffect* pDCompositionAffineTransform2DEffect
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionAffineTransform2DEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionAffineTransform2DEffect self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until here, so it cannot be finalized while the raw
                // pointer is still in use.
                GC.KeepAlive(self);
            }
        }
    }
}
