/*
 * Extends the visual wrapper with the two settings of the second native visual interface,
 * back-face visibility and opacity mode. It hides the base SelfHandle and AcquireSelfHandle with
 * versions that cast the same native pointer to IDCompositionVisual2. As a result, methods
 * declared here reach the newer interface, while inherited methods keep using the base handle. The
 * factories mirror the base ones but query for IDCompositionVisual2 instead.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.Pointers;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionVisual2>]
    internal class DCompositionVisual2
        : DCompositionVisual,
          ICompositionVisual2
    {
        public unsafe void SetBackFaceVisibility(CompositionBackFaceVisibility visibility)
        {
            using var selfHandle = AcquireSelfHandle();
            // The enum cast assumes CompositionBackFaceVisibility values equal the native
            // DCOMPOSITION_BACKFACE_VISIBILITY values. SetOpacityMode below relies on the same
            // match.
            selfHandle.pDCompositionVisual2->SetBackFaceVisibility((DCOMPOSITION_BACKFACE_VISIBILITY)visibility).ThrowOnError();
        }

        public unsafe void SetOpacityMode(CompositionOpacityMode mode)
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVisual2->SetOpacityMode((DCOMPOSITION_OPACITY_MODE)mode).ThrowOnError();
        }

        /// <summary>
        /// Re-declares the interface mapping for this class, but the call still lands in the
        /// SetTransform inherited from DCompositionVisual.
        /// </summary>
        void ICompositionVisual.SetTransform(in Matrix3x2Float matrix) => SetTransform(in matrix);

        #region ComObject compatibility

        /// <summary>
        /// The new modifier hides the base method, so calls inside this class get a handle typed
        /// for IDCompositionVisual2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        protected new readonly ref struct SelfHandle
        {
            private readonly DCompositionVisual2 self;

            /// <summary>
            /// Casts the object's native pointer, which this class's constructor supplied as an
            /// IDCompositionVisual2, to the newer interface without adding a reference.
            /// </summary>
            public unsafe IDCompositionVisual2* pDCompositionVisual2
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionVisual2*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionVisual2 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// Keeps this wrapper reachable until the calling method's using scope ends.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }

        #endregion

        #region ComObjectRef Implementation

        /// <summary>
        /// The same native pointer goes up to the base typed as IDCompositionVisual, which is what
        /// lets SelfHandle cast it back.
        /// </summary>
        public unsafe DCompositionVisual2(IDCompositionVisual2* pObject)
            : base((IDCompositionVisual*)__cast(pObject))
        {
        }

        internal static unsafe DCompositionVisual2 Create(IDCompositionVisual2* pObject)
        {
            return new DCompositionVisual2(pObject);
        }

        /// <summary>
        /// If the object lacks the second interface, QueryInterface fails and null is returned,
        /// even when the object does support IDCompositionVisual.
        /// </summary>
        internal static unsafe DCompositionVisual2? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompositionVisual2> dCompositionVisual2 = default;

            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionVisual2>(), (void**)dCompositionVisual2.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(dCompositionVisual2.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionVisual2* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionVisual2Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompositionVisual2> dCompositionVisual2 = default;

            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionVisual2>(), (void**)dCompositionVisual2.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, dCompositionVisual2.Get(), proxyOptions)
                : null;
        }

        #endregion
    }
}
