// Disable warning for missing XML docs.
#pragma warning disable 1591

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using DeviceUnknown = global::TerraFX.Interop.DirectX.IDCompositionDeviceDebug;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionDeviceDebug>]
    internal unsafe class DCompositionDeviceDebug
        : ComObjectRef,
          ICompositionDeviceDebug
    {
        /// <summary>
        /// The debug interface pointer is kept as IUnknown in ComObjectRef and cast back by
        /// SelfHandle.
        /// </summary>
        public DCompositionDeviceDebug(DeviceUnknown* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// This class has no methods of its own that use the handle. It exists so any added method
        /// gets the disposal check and keep-alive.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        internal static DCompositionDeviceDebug Create(DeviceUnknown* pObject) =>
            new(pObject);

        /// <summary>
        /// Returns null when the object does not support IDCompositionDeviceDebug. pUnknown must be
        /// non-null because it is dereferenced directly.
        /// </summary>
        internal static DCompositionDeviceDebug? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<DeviceUnknown> spDevice = default;

            // spDevice releases the queried reference on return in both branches.
            return pUnknown->QueryInterface(__uuidof<DeviceUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? Create(spDevice.Get())
                : null;
        }

        /// <summary>
        /// pObject is used without a query and must already be an IDCompositionDeviceDebug pointer.
        /// </summary>
        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            DeviceUnknown* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.DCompositionDeviceDebugProxy(
                innerRef,
                pObject,
                proxyOptions);

        /// <summary>
        /// Builds a proxy only when the debug interface is present; otherwise it returns null.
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
        /// As a ref struct it cannot leave the stack, which ties the raw debug pointer to the call
        /// that acquired it.
        /// </summary>
        protected readonly ref
        struct SelfHandle
        {
            private readonly DCompositionDeviceDebug self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionDeviceDebug self)
            {
                // Checking for disposal first keeps a disposed wrapper from ever handing out its
                // pointer.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// The pointer comes from the wrapper without a new reference and is only valid while
            /// the handle is in scope.
            /// </summary>
            public DeviceUnknown* pDCompositionDeviceDebug
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DeviceUnknown*)self.DangerousGetNativeObjectNoAddRef();
            }

            /// <summary>
            /// The keep-alive holds the wrapper until the using scope that owns this handle ends.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() =>
                GC.KeepAlive(self);
        }
    }
}
