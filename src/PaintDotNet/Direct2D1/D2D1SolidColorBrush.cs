/*
 * Wraps a native Direct2D solid-color brush and exposes its color as a ColorRgba128Float that can
 * be read and written. Both accessors go through a SelfHandle, which runs the disposal check,
 * supplies the raw pointer and keeps the wrapper alive for the call. The static methods create
 * wrappers or proxies, and their Try forms do so only after a QueryInterface check.
 */
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [ComObjectRefImpl<ID2D1SolidColorBrush>]
    internal class D2D1SolidColorBrush
        : D2D1Brush, ISolidColorBrush
    {
        public unsafe D2D1SolidColorBrush(ID2D1SolidColorBrush* pObject)
            : base((ID2D1Brush*)pObject)
        {
        }

        public unsafe ColorRgba128Float Color
        {
            get
            {
                using var hSelf = AcquireSelfHandle();

                // GetColor returns a DXGI_RGBA by value, and BitCast reinterprets its bits as the
                // managed color, which must be the same size.
                return Unsafe.BitCast<DXGI_RGBA, ColorRgba128Float>(hSelf.pD2D1SolidColorBrush->GetColor());
            }

            set
            {
                using var hSelf = AcquireSelfHandle();

                // The setter's value is a local copy, so its address stays valid for this
                // synchronous call, and it is read there as a DXGI_RGBA.
                hSelf.pD2D1SolidColorBrush->SetColor((DXGI_RGBA*)&value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        #region Static Create methods

        internal static unsafe D2D1SolidColorBrush Create(ID2D1SolidColorBrush* pObject) => new(pObject);

        /// <summary>
        /// Returns null when QueryInterface fails, and the ComPtr releases its reference either
        /// way.
        /// </summary>
        internal static unsafe D2D1SolidColorBrush? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1SolidColorBrush> v = default;
            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1SolidColorBrush>(), (void**)v.GetAddressOf()).SUCCEEDED ? Create(v.Get()) : null;
        }

        #endregion

        #region Static CreateProxy methods

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SolidColorBrush* pObject, ObjectRefProxyOptions proxyOptions) => new D2D1SolidColorBrushProxy(innerRef, pObject, proxyOptions);

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1SolidColorBrush> v = default;
            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1SolidColorBrush>(), (void**)v.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, v.Get(), proxyOptions) : null;
        }

        #endregion

        #region Nested Types

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1SolidColorBrush self;

            public unsafe ID2D1SolidColorBrush* pD2D1SolidColorBrush
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SolidColorBrush*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SolidColorBrush self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the brush wrapper reachable until the native call is done, since the
                // pointer carries no reference of its own.
                GC.KeepAlive(self);
            }
        }

        #endregion
    }
}
