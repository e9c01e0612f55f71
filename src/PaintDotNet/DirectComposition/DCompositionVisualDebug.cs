/*
 * Wraps a native IDCompositionVisualDebug pointer and adds heat map and redraw region switches to
 * the DCompositionVisual2 wrapper it derives from. Each method acquires a SelfHandle that checks
 * for disposal and lends the raw interface pointer without adding a reference. It then calls the
 * native method and throws on a failing HRESULT. The handle's Dispose keeps the wrapper alive
 * until that call returns. Static factories wrap a pointer directly or through a proxy, and the
 * Try forms return null when QueryInterface fails.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Rendering;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionVisualDebug>]
    internal class DCompositionVisualDebug
        : DCompositionVisual2,
            ICompositionVisualDebug
    {
        /// <summary>
        /// Passing the pointer down as IDCompositionVisual2* relies on IDCompositionVisualDebug
        /// inheriting from IDCompositionVisual2.
        /// </summary>
        public unsafe DCompositionVisualDebug(IDCompositionVisualDebug* pObject)
            : base((IDCompositionVisual2*)pObject)
        {
        }

        public unsafe void DisableHeatMap()
        {
            using var self = AcquireSelfHandle();
            self.pDCompositionVisualDebug->DisableHeatMap().ThrowOnError();
        }

        public unsafe void DisableRedrawRegions()
        {
            using var self = AcquireSelfHandle();
            self.pDCompositionVisualDebug->DisableRedrawRegions().ThrowOnError();
        }

        public unsafe void EnableHeatMap(ColorRgba128Float color)
        {
            using var self = AcquireSelfHandle();
            // Taking the address of the by-value parameter needs no pinning because it is a local,
            // and the cast assumes ColorRgba128Float matches DXGI_RGBA's four-float red, green,
            // blue, alpha layout.
            self.pDCompositionVisualDebug->EnableHeatMap((DXGI_RGBA*)&color).ThrowOnError();
        }

        public unsafe void EnableRedrawRegions()
        {
            using var self = AcquireSelfHandle();
            self.pDCompositionVisualDebug->EnableRedrawRegions().ThrowOnError();
        }

        /// <summary>
        /// Subclasses declare their own AcquireSelfHandle that hides this one, so calls written in
        /// this class bind to this handle, which is typed for the debug interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionVisualDebug self;

            public unsafe IDCompositionVisualDebug* pDCompositionVisualDebug
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionVisualDebug*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionVisualDebug self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }

        internal static unsafe DCompositionVisualDebug Create(IDCompositionVisualDebug* pObject)
            => new(pObject);

        internal static unsafe DCompositionVisualDebug? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompositionVisualDebug> pIdcvd = default;

            // If QueryInterface fails, the method returns null rather than throwing; the local
            // ComPtr's reference is released when the method returns either way.
            return pUnknown->QueryInterface(__uuidof<IDCompositionVisualDebug>(), (void**)pIdcvd.GetAddressOf()).SUCCEEDED
                ? Create(pIdcvd.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionVisualDebug* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DCompositionVisualDebugProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompositionVisualDebug> pIdcvd = default;

            return pUnknown->QueryInterface(__uuidof<IDCompositionVisualDebug>(), (void**)pIdcvd.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pIdcvd.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Explicitly maps ICompositionVisual's 3x2 SetTransform onto the inherited 2D overload.
        /// </summary>
        void ICompositionVisual.SetTransform(in Matrix3x2Float matrix) => this.SetTransform(matrix);
    }
}
