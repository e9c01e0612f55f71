/*
 * Wraps a native DirectComposition skew transform as a managed object reference under
 * DCompositionTransform, exposed as ICompositionSkewTransform. TryCreate and TryCreateProxy query
 * an IUnknown for the skew-transform interface and return null on failure. On success they hand
 * the typed pointer to Create or CreateProxy, which build the plain wrapper or the proxy around
 * another reference. Access to the native pointer is scoped by SelfHandle, which checks disposal
 * and keeps the wrapper alive until disposed.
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
    [ComObjectRefImpl<IDCompositionSkewTransform>]
    internal unsafe class DCompositionSkewTransform
        : DCompositionTransform,
        ICompositionSkewTransform
    {
        /// <summary>
        /// The skew-transform pointer becomes a transform pointer for the base constructor, which
        /// is valid because the skew interface derives from the transform interface.
        /// </summary>
        public DCompositionSkewTransform(
            IDCompositionSkewTransform* pObject)
            : base(
                (IDCompositionTransform*)pObject)
        {
        }

        /// <summary>
        /// Returns the skew-typed handle in place of the base class's handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionSkewTransform Create(
            IDCompositionSkewTransform* pObject)
        {
            return new DCompositionSkewTransform(
                pObject);
        }

        internal static DCompositionSkewTransform? TryCreate(
            IUnknown* pUnknown)
        {
            using var dCompositionSkewTransform = default(ComPtr<IDCompositionSkewTransform>);
            // The ComPtr owns the reference that QueryInterface adds and releases it at the end of
            // the method on every path.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionSkewTransform>(), (void**)dCompositionSkewTransform.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                // Create gets the pointer from Get, which does not AddRef.
                return Create(
                    dCompositionSkewTransform.Get());
            }

            // Returns null rather than throwing when the object does not expose the skew interface
            // or the query fails.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionSkewTransform* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionSkewTransformProxy(
                innerRef,
                pObject,
                proxyOptions);
        }


        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = default(ComPtr<IDCompositionSkewTransform>);
            // Mirrors TryCreate but produces a proxy wrapping innerRef on success.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionSkewTransform>(), (void**)pObject.GetAddressOf());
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
            private readonly DCompositionSkewTransform self;

            public IDCompositionSkewTransform* pDCompositionSkewTransform
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionSkewTransform*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionSkewTransform self)
            {
                // Throws out early for a disposed wrapper, so no native call is made on it.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Ends the handle's guarantee that the wrapper stays reachable, which covers every
                // use of the borrowed pointer inside the using scope.
                GC.KeepAlive(self);
            }
        }
    }
}
