// Disable warning for missing XML docs.
#pragma warning disable 1591

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using DeviceUnknown = global::TerraFX.Interop.DirectX.IDCompositionDevice3;
using Device2Unknown = global::TerraFX.Interop.DirectX.IDCompositionDevice2;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionDevice3>]
    internal unsafe class DCompositionDevice3
        : DCompositionDevice2,
          ICompositionDevice3
    {
        /// <summary>
        /// IDCompositionDevice3 derives from IDCompositionDevice2, so the pointer goes to the base
        /// at the same address and every inherited DCompositionDevice2 method works on it.
        /// </summary>
        public DCompositionDevice3(DeviceUnknown* pObject)
            : base((Device2Unknown*)pObject)
        {
        }

        /// <summary>
        /// This hides the base AcquireSelfHandle so code in this class sees the Device3 pointer.
        /// Inherited methods keep using the DCompositionDevice2 handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static DCompositionDevice3 Create(DeviceUnknown* pObject) =>
            new(pObject);

        /// <summary>
        /// Called through this class, it queries for IDCompositionDevice3, so a device that offers
        /// only IDCompositionDevice2 gives null.
        /// </summary>
        internal static new DCompositionDevice3? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<DeviceUnknown> spDevice = default;

            // The reference added by a successful QueryInterface is released by spDevice when the
            // method returns.
            return pUnknown->QueryInterface(__uuidof<DeviceUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? Create(spDevice.Get())
                : null;
        }

        /// <summary>
        /// No query is made, so pObject must already be an IDCompositionDevice3 pointer.
        /// </summary>
        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            DeviceUnknown* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.DCompositionDevice3Proxy(
                innerRef,
                pObject,
                proxyOptions);

        /// <summary>
        /// This hides the base TryCreateProxy and applies the same Device3 query before building a
        /// proxy over innerRef.
        /// </summary>
        internal static new IObjectRefProxy? TryCreateProxy(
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
        /// This hides the base SelfHandle with one whose pointer is typed as IDCompositionDevice3.
        /// </summary>
        protected new readonly ref
        struct SelfHandle
        {
            private readonly DCompositionDevice3 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionDevice3 self)
            {
                // A disposed wrapper throws here, before its native pointer is ever read.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// The stored object is cast back to IDCompositionDevice3. This is valid only because
            /// the constructor requires that interface.
            /// </summary>
            public DeviceUnknown* pDCompositionDevice3
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DeviceUnknown*)self.DangerousGetNativeObjectNoAddRef();
            }

            /// <summary>
            /// Ends the handle's scope by keeping self alive until this point.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() =>
                GC.KeepAlive(self);
        }
    }
}
