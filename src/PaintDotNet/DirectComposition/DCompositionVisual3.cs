/*
 * Wraps a native IDCompositionVisual3 pointer and adds setters for depth mode, Z offset, opacity,
 * 3D transform and visibility to the debug visual wrapper it derives from. Every setter follows
 * the same path. It acquires a SelfHandle, which checks that the wrapper is not disposed and lends
 * out the raw interface pointer, then makes the native call, and ThrowOnError turns a failing
 * HRESULT into an exception. Overloads that take animation or transform wrappers first fetch the
 * wrapped COM interface into a ComPtr and release it afterwards. Static factories build either a
 * direct wrapper or a proxy.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionVisual3>]
    internal class DCompositionVisual3
        : DCompositionVisualDebug,
            ICompositionVisual3
    {
        /// <summary>
        /// The pointer can be passed down as IDCompositionVisualDebug* because IDCompositionVisual3
        /// inherits from that interface, so the base classes see the same object through narrower
        /// interfaces.
        /// </summary>
        public unsafe DCompositionVisual3(IDCompositionVisual3* pObject)
            : base((IDCompositionVisualDebug*)pObject)
        {
        }

        public unsafe void SetDepthMode(CompositionDepthMode mode)
        {
            // Disposing the handle at the end of the method keeps this wrapper reachable until the
            // native call returns, since the pointer it lends carries no extra reference.
            using var self = AcquireSelfHandle();
            self.pDCompositionVisual3->SetDepthMode((DCOMPOSITION_DEPTH_MODE)mode).ThrowOnError();
        }

        public unsafe void SetOffsetZ(ICompositionAnimation animation)
        {
            using var self = AcquireSelfHandle();
            ComPtr<IDCompositionAnimation> pAnimation = default;
            try
            {
                // GetIUnknown fills the ComPtr with the animation's native IDCompositionAnimation;
                // a failing HRESULT throws before the visual is touched.
                ComObject.GetIUnknown(animation, &pAnimation).ThrowOnError();
                self.pDCompositionVisual3->SetOffsetZ(pAnimation.Get()).ThrowOnError();
            }
            finally
            {
                // This runs even when either call throws, so the reference held by the ComPtr is
                // released on every path.
                pAnimation.Dispose();
            }
        }

        public unsafe void SetOffsetZ(float offsetZ)
        {
            using var self = AcquireSelfHandle();
            self.pDCompositionVisual3->SetOffsetZ(offsetZ).ThrowOnError();
        }

        public unsafe void SetOpacity(ICompositionAnimation animation)
        {
            using var self = AcquireSelfHandle();
            ComPtr<IDCompositionAnimation> pAnimation = default;
            try
            {
                ComObject.GetIUnknown(animation, &pAnimation).ThrowOnError();
                self.pDCompositionVisual3->SetOpacity(pAnimation.Get()).ThrowOnError();
            }
            finally
            {
                pAnimation.Dispose();
            }
        }

        public unsafe void SetOpacity(float opacity)
        {
            using var self = AcquireSelfHandle();
            self.pDCompositionVisual3->SetOpacity(opacity).ThrowOnError();
        }

        public unsafe void SetTransform(ICompositionTransform3D transform)
        {
            using var self = AcquireSelfHandle();
            ComPtr<IDCompositionTransform3D> pTransform = default;
            try
            {
                ComObject.GetIUnknown(transform, &pTransform).ThrowOnError();
                self.pDCompositionVisual3->SetTransform(pTransform.Get()).ThrowOnError();
            }
            finally
            {
                pTransform.Dispose();
            }
        }

        public unsafe void SetTransform(in Matrix4x4Float matrix)
        {
            using var self = AcquireSelfHandle();

            // Pinning the readonly in-parameter gives a stable address, and the cast assumes
            // Matrix4x4Float has the same 16-float layout as D2D_MATRIX_4X4_F.
            fixed (Matrix4x4Float* pMatrix = &matrix)
            {
                self.pDCompositionVisual3->SetTransform((D2D_MATRIX_4X4_F*)pMatrix).ThrowOnError();
            }
        }

        public unsafe void SetVisible(bool visible)
        {
            using var self = AcquireSelfHandle();
            self.pDCompositionVisual3->SetVisible(visible).ThrowOnError();
        }

        /// <summary>
        /// This hides the base class's AcquireSelfHandle, so methods here get a handle typed for
        /// IDCompositionVisual3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionVisual3 self;

            /// <summary>
            /// The getter reinterprets the stored native object as IDCompositionVisual3 without
            /// adding a reference, so the pointer is usable only while the handle's owner stays
            /// alive and undisposed.
            /// </summary>
            public unsafe IDCompositionVisual3* pDCompositionVisual3
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionVisual3*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionVisual3 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Marks the wrapper as live up to this point so it cannot be collected while the
                // native call that used the borrowed pointer is still running.
                GC.KeepAlive(self);
            }
        }

        internal static unsafe DCompositionVisual3 Create(IDCompositionVisual3* pObject)
            => new(pObject);

        internal static unsafe DCompositionVisual3? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompositionVisual3> pIdcv3 = default;

            // If QueryInterface fails, the method returns null instead of throwing; the local
            // ComPtr's reference is released when the method returns either way.
            return pUnknown->QueryInterface(__uuidof<IDCompositionVisual3>(), (void**)pIdcv3.GetAddressOf()).SUCCEEDED
                ? Create(pIdcv3.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionVisual3* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DCompositionVisual3Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompositionVisual3> pIdcv3 = default;

            return pUnknown->QueryInterface(__uuidof<IDCompositionVisual3>(), (void**)pIdcv3.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pIdcv3.Get(), proxyOptions)
                : null;
        }

        void ICompositionVisual3.SetTransform(in Matrix4x4Float matrix) => this.SetTransform(in matrix);

        /// <summary>
        /// Calls through ICompositionVisual with a 3x2 matrix go to the base class's 2D
        /// SetTransform, not to the 4x4 overload declared here.
        /// </summary>
        void ICompositionVisual.SetTransform(in Matrix3x2Float matrix) => base.SetTransform(in matrix);
    }
}
