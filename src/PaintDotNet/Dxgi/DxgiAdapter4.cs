/*
 * Wraps a native IDXGIAdapter4 as the newest level of the adapter wrapper chain. It adds no
 * queries of its own and inherits everything through DxgiAdapter3. It supplies a SelfHandle that
 * borrows the pointer typed as IDXGIAdapter4, plus factories that wrap a known pointer, query an
 * IUnknown for IDXGIAdapter4 and return null on failure, or build a DxgiAdapter4Proxy.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi
{
    [ComObjectRefImpl<IDXGIAdapter4>]
    internal unsafe partial class DxgiAdapter4 : DxgiAdapter3, IDxgiAdapter4
    {
        /// <summary>
        /// Typed as DxgiAdapterDescription3, whose flags are DxgiAdapterFlags3; it is distinct from
        /// the description fields declared at lower levels.
        /// </summary>
        private DxgiAdapterDescription3? description;

        /// <summary>
        /// Construction chains through DxgiAdapter3, DxgiAdapter2 and DxgiAdapter1 down to
        /// DxgiAdapter, each constructor casting the pointer to the next older interface.
        /// </summary>
        public DxgiAdapter4(IDXGIAdapter4* pObject)
            : base((IDXGIAdapter3*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiAdapter4 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiAdapter4 self)
            {
                // Disposal is checked only when the handle is created, not on each pointer read,
                // so a handle obtained before Dispose still hands out the pointer.
                self.VerifyNotDisposed();
                this.self = self;
            }

            public IDXGIAdapter4* pDXGIAdapter4
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIAdapter4*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Ends the borrow by keeping the wrapper reachable up to the end of the caller's
                // using scope.
                GC.KeepAlive(self);
            }
        }

        internal static DxgiAdapter4 Create(IDXGIAdapter4* pObject)
        {
            return new DxgiAdapter4(pObject);
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static new DxgiAdapter4? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIAdapter4> pNativeObject = default;
            // Null comes back when the object only exposes an older adapter interface; callers can
            // then fall back to DxgiAdapter3.TryCreate.
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter4>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            return Create(pNativeObject.Get());
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIAdapter4* pObject, ObjectRefProxyOptions proxyOptions)
        {
            var result = new DxgiAdapter4Proxy(innerRef, pObject, proxyOptions);
            return result;
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIAdapter4> pNativeObject = default;
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter4>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            var result = CreateProxy(innerRef, pNativeObject.Get(), proxyOptions);
            return result;
        }

        /// <summary>
        /// Maps IDxgiAdapter's member onto this class and forwards to the public
        /// CheckInterfaceSupport.
        /// </summary>
        long? IDxgiAdapter.CheckInterfaceSupport(in Guid interfaceName)
        {
            return CheckInterfaceSupport(in interfaceName);
        }
    }
}
