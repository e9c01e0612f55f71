// Disable warning for missing XML docs.
#pragma warning disable 1591

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using EffectUnknown = global::TerraFX.Interop.DirectX.IDCompositionEffect;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionEffect>]
    internal unsafe class DCompositionEffect
        : ComObjectRef,
          ICompositionEffect
    {
        /// <summary>
        /// The effect pointer is handed to ComObjectRef as IUnknown, and SelfHandle later casts it
        /// back to IDCompositionEffect.
        /// </summary>
        public DCompositionEffect(EffectUnknown* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// No methods here use the handle yet, but any added method should acquire it before
        /// touching the native effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        internal static DCompositionEffect Create(EffectUnknown* pObject) =>
            new(pObject);

        /// <summary>
        /// Returns null when the object does not support IDCompositionEffect. pUnknown is
        /// dereferenced without a null check.
        /// </summary>
        internal static DCompositionEffect? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<EffectUnknown> spDevice = default;

            // Whichever branch runs, spDevice drops the reference from QueryInterface when the
            // method returns.
            return pUnknown->QueryInterface(__uuidof<EffectUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? Create(spDevice.Get())
                : null;
        }

        /// <summary>
        /// Without a query, pObject must already be an IDCompositionEffect pointer when it is
        /// wrapped with innerRef and the options.
        /// </summary>
        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            EffectUnknown* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.DCompositionEffectProxy(
                innerRef,
                pObject,
                proxyOptions);

        /// <summary>
        /// The IDCompositionEffect query decides between building a proxy and returning null.
        /// </summary>
        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<EffectUnknown> spDevice = default;

            return pUnknown->QueryInterface(__uuidof<EffectUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? CreateProxy(
                    innerRef,
                    spDevice.Get(),
                    proxyOptions)
                : null;
        }

        /// <summary>
        /// Stack-only, so the effect pointer it exposes cannot be kept beyond the call that
        /// acquired it.
        /// </summary>
        protected readonly ref
        struct SelfHandle
        {
            private readonly DCompositionEffect self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionEffect self)
            {
                // A disposed wrapper throws here, before any pointer is handed out.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// The cast holds because the constructor accepts only an IDCompositionEffect pointer.
            /// </summary>
            public EffectUnknown* pDCompositionEffect
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (EffectUnknown*)self.DangerousGetNativeObjectNoAddRef();
            }

            /// <summary>
            /// Keeps the wrapper reachable until the handle is disposed at the end of its using
            /// scope.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() =>
                GC.KeepAlive(self);
        }
    }
}
