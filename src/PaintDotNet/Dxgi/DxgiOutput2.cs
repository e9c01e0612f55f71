/*
 * Adds the IDXGIOutput2 level to the output wrapper chain and exposes its one new query,
 * SupportsOverlays. Construction follows the lower levels: Create takes a typed pointer without
 * checking it. TryCreate and TryCreateProxy reach IDXGIOutput2 through QueryInterface and return
 * null if it is missing. Its SelfHandle hides DxgiOutput1's, so members here get a pDXGIOutput2
 * pointer, valid only inside the using scope that acquired it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using static TerraFX.Interop.DirectX.DXGI;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi
{
    using Windows = TerraFX.Interop.Windows;
    using DirectX = TerraFX.Interop.DirectX;
    [ComObjectRefImpl<DirectX.IDXGIOutput2>]
    internal unsafe class DxgiOutput2 : DxgiOutput1, IDxgiOutput2
    {
        /// <summary>
        /// IDXGIOutput2 derives from IDXGIOutput1, so the cast passed upward keeps the same
        /// address.
        /// </summary>
        public DxgiOutput2(DirectX.IDXGIOutput2* pObject)
            : base((DirectX.IDXGIOutput1*)pObject)
        {
        }

        /// <summary>
        /// Each read makes a fresh native call and nothing is cached. The handle first checks that
        /// the wrapper is not disposed, then keeps it alive until the call returns.
        /// </summary>
        public bool SupportsOverlays
        {
            get
            {
                using SelfHandle s = AcquireSelfHandle();

                return s.pDXGIOutput2->SupportsOverlays();
            }
        }

        /// <summary>
        /// Hides DxgiOutput1.AcquireSelfHandle so that SupportsOverlays can reach pDXGIOutput2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// No interface check is made, so pObject must really be an IDXGIOutput2.
        /// </summary>
        internal static DxgiOutput2 Create(DirectX.IDXGIOutput2* pObject)
        {
            return new DxgiOutput2(pObject);
        }

        /// <summary>
        /// The using releases the queried reference on exit; a failed query yields null.
        /// </summary>
        internal static unsafe DxgiOutput2? TryCreate(Windows.IUnknown* pUnknown)
        {
            using ComPtr<DirectX.IDXGIOutput2> spObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput2>(), (void**)spObject.GetAddressOf()).SUCCEEDED)
            {
                return Create(spObject);
            }
            else
            {
                return null;
            }
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            DirectX.IDXGIOutput2* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DxgiOutput2Proxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// The QueryInterface result decides the outcome: success wraps the pointer in a
        /// DxgiOutput2Proxy around innerRef, failure gives null.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            Windows.IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<DirectX.IDXGIOutput2> pObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput2>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
            {
                return CreateProxy(innerRef, pObject, proxyOptions);
            }
            else
            {
                return null;
            }
        }

        protected readonly unsafe ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiOutput2 self;
            public DirectX.IDXGIOutput2* pDXGIOutput2
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DirectX.IDXGIOutput2*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiOutput2 self)
            {
                // Checked on acquire, so a disposed wrapper is caught before its native pointer is
                // read.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Holds the wrapper reachable until the native call using the borrowed pointer has
                // finished.
                GC.KeepAlive(self);
            }
        }
    }
}
