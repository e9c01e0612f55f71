/*
 * Adds the IDXGIOutput4 level to the output wrapper chain, with CheckOverlayColorSpaceSupport as
 * its one new call. That method follows the same path as CheckOverlaySupport one level down, plus
 * a color space argument. It borrows the native pointer through SelfHandle, converts the device to
 * an IUnknown, and reads back a flags word from DXGI, throwing on any failed HRESULT. The
 * factories and the hiding SelfHandle follow the pattern of the lower levels, but query and expose
 * IDXGIOutput4.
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
    [ComObjectRefImpl<DirectX.IDXGIOutput4>]
    internal unsafe class DxgiOutput4 : DxgiOutput3, IDxgiOutput4
    {
        /// <summary>
        /// IDXGIOutput4 derives from IDXGIOutput3, so the cast passed upward keeps the same
        /// address.
        /// </summary>
        public DxgiOutput4(DirectX.IDXGIOutput4* pObject)
            : base((DirectX.IDXGIOutput3*)pObject)
        {
        }

        /// <summary>
        /// Format, color space and returned flags are plain numeric casts between the managed and
        /// native enums, so their values must match one for one. The handle is acquired first, so a
        /// disposed wrapper throws before the device is converted.
        /// </summary>
        public DxgiOverlayColorSpaceSupportFlags CheckOverlayColorSpaceSupport(
            DxgiFormat format,
            DxgiColorSpace colorSpace,
            IObjectRef concernedDevice)
        {
            using SelfHandle s = AcquireSelfHandle();

            ComPtr<Windows.IUnknown> spConcernedDevice = default;
            try
            {
                // Throws on a failed conversion; the finally block still runs Dispose on
                // spConcernedDevice.
                ComObject.GetIUnknown(concernedDevice, &spConcernedDevice).ThrowOnError();

                // A single zero-initialised stack word receives the flags, and is copied into the
                // return value before the frame ends.
                uint* pOverlaySupportFlags = stackalloc uint[1] { 0 };
                // DXGI fills pOverlaySupportFlags only through this call. A failing HRESULT
                // throws, so the cast below is reached only after success.
                s.pDXGIOutput4->CheckOverlayColorSpaceSupport((TerraFX.Interop.DirectX.DXGI_FORMAT)format, (TerraFX.Interop.DirectX.DXGI_COLOR_SPACE_TYPE)colorSpace, spConcernedDevice, pOverlaySupportFlags).ThrowOnError();

                return (DxgiOverlayColorSpaceSupportFlags)pOverlaySupportFlags[0];
            }
            finally
            {
                // Releases the reference from GetIUnknown whether the native call succeeded or
                // threw.
                spConcernedDevice.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// No interface check is made, so pObject must really be an IDXGIOutput4.
        /// </summary>
        internal static DxgiOutput4 Create(DirectX.IDXGIOutput4* pObject)
        {
            return new DxgiOutput4(pObject);
        }

        /// <summary>
        /// Returns null instead of throwing when pUnknown lacks IDXGIOutput4. The using releases
        /// the queried reference either way.
        /// </summary>
        internal static unsafe DxgiOutput4? TryCreate(Windows.IUnknown* pUnknown)
        {
            using ComPtr<DirectX.IDXGIOutput4> spObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput4>(), (void**)spObject.GetAddressOf()).SUCCEEDED)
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
            DirectX.IDXGIOutput4* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DxgiOutput4Proxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Like TryCreate, but on success wraps the pointer in a DxgiOutput4Proxy around innerRef.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            Windows.IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<DirectX.IDXGIOutput4> pObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput4>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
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
            private readonly DxgiOutput4 self;
            public DirectX.IDXGIOutput4* pDXGIOutput4
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DirectX.IDXGIOutput4*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiOutput4 self)
            {
                // Checked on acquire, so a disposed wrapper is caught before the pointer is used.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper alive until the using scope ends, covering the native call
                // that used the borrowed pointer.
                GC.KeepAlive(self);
            }
        }
    }
}
