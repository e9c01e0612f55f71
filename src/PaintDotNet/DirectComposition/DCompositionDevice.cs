// Disable warning for missing XML docs.
#pragma warning disable 1591

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using DeviceUnknown = global::TerraFX.Interop.DirectX.IDCompositionDevice;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionDevice>]
    internal unsafe class DCompositionDevice
        : ComObjectRef,
          ICompositionDevice
    {
        /// <summary>
        /// The IDCompositionDevice pointer is handed to ComObjectRef as IUnknown, which SelfHandle
        /// casts back when calls are made.
        /// </summary>
        public DCompositionDevice(DeviceUnknown* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// The device writes its state into a BOOL, and a nonzero value converts to true. A failing
        /// HRESULT throws rather than being reported as false.
        /// </summary>
        public bool CheckDeviceState()
        {
            // This throws if the wrapper is disposed and keeps it alive until the native call has
            // returned.
            using var self = AcquireSelfHandle();

            BOOL b = false;
            self.pDCompositionDevice->CheckDeviceState(&b)
                .ThrowOnError();
            return b;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        internal static DCompositionDevice Create(DeviceUnknown* pObject) =>
            new(pObject);

        /// <summary>
        /// Returns null when the object does not support IDCompositionDevice. pUnknown itself is
        /// dereferenced without a check.
        /// </summary>
        internal static DCompositionDevice? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<DeviceUnknown> spDevice = default;

            // Whichever branch is taken, spDevice releases the reference that QueryInterface added
            // once the method returns.
            return pUnknown->QueryInterface(__uuidof<DeviceUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? Create(spDevice.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            DeviceUnknown* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.DCompositionDeviceProxy(
                innerRef,
                pObject,
                proxyOptions);

        /// <summary>
        /// This is the proxy counterpart of TryCreate. The same interface query decides between a
        /// proxy over innerRef and null.
        /// </summary>
        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<DeviceUnknown> spDevice = default;

            return pUnknown->QueryInterface(__uuidof<DeviceUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? CreateProxy(
                    innerRef,
                    spDevice.Get(),
                    proxyOptions)
                : null;
        }

        /// <summary>
        /// This stack-only handle pairs a disposal check with a keep-alive, so the raw device
        /// pointer cannot outlive the call that uses it.
        /// </summary>
        protected readonly ref
        struct SelfHandle
        {
            private readonly DCompositionDevice self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionDevice self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// The cast holds because the constructor accepts only an IDCompositionDevice pointer.
            /// </summary>
            public DeviceUnknown* pDCompositionDevice
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DeviceUnknown*)self.DangerousGetNativeObjectNoAddRef();
            }

            /// <summary>
            /// This only ends the keep-alive window; it releases no reference.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() =>
                GC.KeepAlive(self);
        }
    }
}
