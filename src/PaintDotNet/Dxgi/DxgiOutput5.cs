/*
 * Adds the IDXGIOutput5 level to the output wrapper chain, with DuplicateOutput1 as its one new
 * call. That method converts the device to an IUnknown and pins the caller's list of formats. It
 * borrows the native pointer only around the DXGI call that creates the duplication, then wraps
 * the resulting native object as an IDxgiOutputDuplication. Any failing HRESULT throws, and the
 * device reference is released in a finally block. The factories and SelfHandle mirror the lower
 * levels, but query and expose IDXGIOutput5.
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
    [ComObjectRefImpl<DirectX.IDXGIOutput5>]
    internal unsafe class DxgiOutput5 : DxgiOutput4, IDxgiOutput5
    {
        /// <summary>
        /// IDXGIOutput5 derives from IDXGIOutput4, so the cast passed upward keeps the same
        /// address.
        /// </summary>
        public DxgiOutput5(DirectX.IDXGIOutput5* pObject)
            : base((DirectX.IDXGIOutput4*)pObject)
        {
        }

        /// <summary>
        /// The flags are cast directly to uint and the formats pinned in place, so DxgiFormat must
        /// share DXGI_FORMAT's layout. Unlike the checks one level down, the disposal check happens
        /// only after the device has been converted.
        /// </summary>
        public IDxgiOutputDuplication DuplicateOutput1(
            IObjectRef device,
            DxgiOutputDuplicationFlags flags,
            ReadOnlySpan<DxgiFormat> supportedFormats)
        {
            ComPtr<Windows.IUnknown> spDevice = default;
            try
            {
                // Throws on failure; the finally block still runs Dispose on spDevice.
                ComObject.GetIUnknown(device, &spDevice).ThrowOnError();

                using ComPtr<DirectX.IDXGIOutputDuplication> spOutputDuplication = new();
                // Pins the span for the native call. An empty span gives a null pointer together
                // with a count of zero.
                fixed (DxgiFormat* pSupportedFormats = &supportedFormats.GetPinnableReference())
                {
                    using SelfHandle s = AcquireSelfHandle();
                    // The SelfHandle and the pin both end with this block, so the borrowed output
                    // pointer and the formats pointer are used only for this one call.
                    s.pDXGIOutput5->DuplicateOutput1(spDevice, (uint)flags, checked((uint)supportedFormats.Length), (DirectX.DXGI_FORMAT*)pSupportedFormats, spOutputDuplication.GetAddressOf()).ThrowOnError();
                }

                // Wraps the native duplication as IDxgiOutputDuplication and passes it through
                // NotNull. The local ComPtr's using then ends its own reference when the method
                // exits.
                return ComObjectRef.CreateRef<IDxgiOutputDuplication>(spOutputDuplication).NotNull();
            }
            finally
            {
                // Releases the device reference from GetIUnknown on success and on throw alike.
                spDevice.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DxgiOutput5 Create(DirectX.IDXGIOutput5* pObject)
        {
            return new DxgiOutput5(pObject);
        }

        /// <summary>
        /// A failed QueryInterface gives null. The using releases the queried reference on exit.
        /// </summary>
        internal static unsafe DxgiOutput5? TryCreate(Windows.IUnknown* pUnknown)
        {
            using ComPtr<DirectX.IDXGIOutput5> spObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput5>(), (void**)spObject.GetAddressOf()).SUCCEEDED)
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
            DirectX.IDXGIOutput5* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DxgiOutput5Proxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Succeeds only when pUnknown exposes IDXGIOutput5, giving a DxgiOutput5Proxy around
        /// innerRef; otherwise null.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            Windows.IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<DirectX.IDXGIOutput5> pObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput5>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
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
            private readonly DxgiOutput5 self;
            public DirectX.IDXGIOutput5* pDXGIOutput5
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DirectX.IDXGIOutput5*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiOutput5 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the handle is disposed, after the
                // DuplicateOutput1 native call.
                GC.KeepAlive(self);
            }
        }
    }
}
