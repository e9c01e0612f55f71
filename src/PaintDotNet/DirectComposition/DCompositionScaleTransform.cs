/*
 * Wraps a native DirectComposition scale transform as a managed object reference that sits under
 * DCompositionTransform and implements ICompositionScaleTransform. Create wraps a pointer that
 * already has the right type. TryCreate first asks an IUnknown for the scale-transform interface.
 * CreateProxy and TryCreateProxy do the same, but build a proxy around another object reference
 * instead. Native access goes through the SelfHandle that AcquireSelfHandle returns.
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
    [ComObjectRefImpl<IDCompositionScaleTransform>]
    internal unsafe class DCompositionScaleTransform
        : DCompositionTransform,
        ICompositionScaleTransform
    {
        /// <summary>
        /// The typed pointer is reinterpreted as the base transform interface for the base
        /// constructor, which works because the scale-transform interface extends it.
        /// </summary>
        public DCompositionScaleTransform(
            IDCompositionScaleTransform* pObject)
            : base(
                (IDCompositionTransform*)pObject)
        {
        }

        /// <summary>
        /// Hides the base AcquireSelfHandle so code in this class gets a handle whose pointer is
        /// already typed as the scale transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionScaleTransform Create(
            IDCompositionScaleTransform* pObject)
        {
            return new DCompositionScaleTransform(
                pObject);
        }

        internal static DCompositionScaleTransform? TryCreate(
            IUnknown* pUnknown)
        {
            using var dCompositionScaleTransform = default(ComPtr<IDCompositionScaleTransform>);
            // QueryInterface stores an added reference in the ComPtr, and the using declaration
            // releases it when the method returns, whether the query succeeded or failed.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionScaleTransform>(), (void**)dCompositionScaleTransform.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                // Get passes the raw pointer without adding a reference, while the ComPtr still
                // holds its own for the duration of the call.
                return Create(
                    dCompositionScaleTransform.Get());
            }

            // Any failing HRESULT, for example an object that lacks this interface, gives null
            // instead of an exception.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionScaleTransform* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionScaleTransformProxy(
                innerRef,
                pObject,
                proxyOptions);
        }


        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = default(ComPtr<IDCompositionScaleTransform>);
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionScaleTransform>(), (void**)pObject.GetAddressOf());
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
            private readonly DCompositionScaleTransform self;

            public IDCompositionScaleTransform* pDCompositionScaleTransform
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionScaleTransform*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionScaleTransform self)
            {
                // Checks disposal before the handle exists, so no native call starts on a disposed
                // wrapper.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the using scope ends, so it cannot be
                // collected while the unreferenced pointer is still in use.
                GC.KeepAlive(self);
            }
        }
    }
}
