/*
 * Adds the IDXGIOutput3 level to the output wrapper chain, with CheckOverlaySupport as its one new
 * call. That method borrows the native pointer through SelfHandle, turns the managed device
 * reference into an IUnknown, and lets DXGI fill a flags word. It converts the flags to the
 * managed enum, throwing if either native step fails. The creation and proxy factories follow the
 * lower levels, with QueryInterface for IDXGIOutput3 deciding whether TryCreate and TryCreateProxy
 * return an object or null.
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
    [ComObjectRefImpl<DirectX.IDXGIOutput3>]
    internal unsafe class DxgiOutput3 : DxgiOutput2, IDxgiOutput3
    {
        /// <summary>
        /// IDXGIOutput3 derives from IDXGIOutput2, so the cast passed upward keeps the same
        /// address.
        /// </summary>
        public DxgiOutput3(DirectX.IDXGIOutput3* pObject)
            : base((DirectX.IDXGIOutput2*)pObject)
        {
        }

        /// <summary>
        /// The format is cast straight to DXGI_FORMAT and the result straight to
        /// DxgiOverlaySupportFlags, so both managed enums must keep the native numeric values. The
        /// handle is acquired before the try, so a disposed wrapper fails before the device is
        /// looked up.
        /// </summary>
        public DxgiOverlaySupportFlags CheckOverlaySupport(DxgiFormat format, IObjectRef concernedDevice)
        {
            using SelfHandle s = AcquireSelfHandle();

            ComPtr<Windows.IUnknown> spConcernedDevice = default;
            try
            {
                // A failing HRESULT is thrown here, and the finally block still runs Dispose on
                // spConcernedDevice.
                ComObject.GetIUnknown(concernedDevice, &spConcernedDevice).ThrowOnError();

                // One zero-initialised stack word receives the native flags. It lives only for
                // this call, so its value is read out before returning.
                uint* pOverlaySupportFlags = stackalloc uint[1] { 0 };
                // The device's IUnknown is passed without transferring ownership; this method
                // releases its own reference in the finally block.
                s.pDXGIOutput3->CheckOverlaySupport((TerraFX.Interop.DirectX.DXGI_FORMAT)format, spConcernedDevice, pOverlaySupportFlags).ThrowOnError();

                return (DxgiOverlaySupportFlags)pOverlaySupportFlags[0];
            }
            finally
            {
                // Releases the IUnknown reference taken by GetIUnknown, on success and on throw
                // alike.
                spConcernedDevice.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DxgiOutput3 Create(DirectX.IDXGIOutput3* pObject)
        {
            return new DxgiOutput3(pObject);
        }

        /// <summary>
        /// The using releases the queried reference on exit; when the query fails the result is
        /// null and no wrapper is made.
        /// </summary>
        internal static unsafe DxgiOutput3? TryCreate(Windows.IUnknown* pUnknown)
        {
            using ComPtr<DirectX.IDXGIOutput3> spObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput3>(), (void**)spObject.GetAddressOf()).SUCCEEDED)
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
            DirectX.IDXGIOutput3* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DxgiOutput3Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            Windows.IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<DirectX.IDXGIOutput3> pObject = default;

            // Succeeds only when pUnknown exposes IDXGIOutput3; the result is then a
            // DxgiOutput3Proxy wrapping innerRef.
            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput3>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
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
            private readonly DxgiOutput3 self;
            public DirectX.IDXGIOutput3* pDXGIOutput3
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DirectX.IDXGIOutput3*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiOutput3 self)
            {
                // Checked on acquire, so a disposed wrapper fails before any native call.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper alive until CheckOverlaySupport's native call has returned.
                GC.KeepAlive(self);
            }
        }
    }
}
