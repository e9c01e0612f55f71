// Disable warning for missing XML docs.
#pragma warning disable 1591

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using IDCompDesktopDeviceUnknown = global::TerraFX.Interop.DirectX.IDCompositionDesktopDevice;
using Device2Unknown = global::TerraFX.Interop.DirectX.IDCompositionDevice2;

namespace PaintDotNet.DirectComposition
{
    /// <inheritdoc cref="ICompositionDesktopDevice"/>
    [ComObjectRefImpl<IDCompositionDesktopDevice>]
    internal unsafe class DCompositionDesktopDevice
        : DCompositionDevice2,
          ICompositionDesktopDevice
    {
        /// <summary>
        /// The desktop-device pointer is cast to IDCompositionDevice2 for the base constructor. The
        /// cast keeps the same address, so SelfHandle can later cast the stored object back to the
        /// desktop-device interface.
        /// </summary>
        public DCompositionDesktopDevice(IDCompDesktopDeviceUnknown* pObject)
            : base((Device2Unknown*)pObject)
        {
        }

        /// <inheritdoc/>
        public IObjectRef CreateSurfaceFromHwnd(nint hwnd)
        {
            // Acquiring the handle first throws if this wrapper is disposed. It also keeps the
            // wrapper reachable until the method ends, so the native call never runs on a
            // collected wrapper.
            using var self = AcquireSelfHandle();

            using ComPtr<IUnknown> spSurface = default;

            // The native call returns only an IUnknown. A failing HRESULT throws through
            // ThrowOnError, and spSurface releases its own reference when the method returns.
            self.pDCompositionDesktopDevice->CreateSurfaceFromHwnd((HWND)hwnd, spSurface.GetAddressOf())
                .ThrowOnError();

            // The result is typed only as IObjectRef, so a caller that needs a specific surface
            // interface must query or cast it.
            return ComObjectRef.CreateRef<IObjectRef>(spSurface)
                .NotNull();
        }

        /// <summary>
        /// topmost becomes a native BOOL. Otherwise target creation follows the same acquire, call,
        /// throw and wrap steps as CreateSurfaceFromHwnd.
        /// </summary>
        public ICompositionTarget CreateTargetForHwnd(nint hwnd, bool topmost)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IDCompositionTarget> spTarget = default;

            self.pDCompositionDesktopDevice->CreateTargetForHwnd((HWND)hwnd, topmost, spTarget.GetAddressOf())
                .ThrowOnError();

            return ComObjectRef.CreateRef<ICompositionTarget>(spTarget)
                .NotNull();
        }

        /// <summary>
        /// This hides the base AcquireSelfHandle, so code in this class gets a handle that exposes
        /// the desktop-device pointer. Methods inherited from DCompositionDevice2 still bind to the
        /// base handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static DCompositionDesktopDevice Create(IDCompDesktopDeviceUnknown* pObject) =>
            new(pObject);

        /// <summary>
        /// This hides the base TryCreate. Called through this class, it asks for the desktop-device
        /// interface, so an object that is only an IDCompositionDevice2 gives null. pUnknown is
        /// dereferenced directly and must not be null.
        /// </summary>
        internal static new DCompositionDesktopDevice? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompDesktopDeviceUnknown> spDevice = default;

            // spDevice holds the reference that QueryInterface added and releases it on return in
            // both branches. A failed query gives null rather than an exception.
            return pUnknown->QueryInterface(__uuidof<IDCompDesktopDeviceUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? Create(spDevice.Get())
                : null;
        }

        /// <summary>
        /// No interface query happens here, so pObject must already be a desktop-device pointer; it
        /// is wrapped with innerRef and the options.
        /// </summary>
        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompDesktopDeviceUnknown* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.DCompositionDesktopDeviceProxy(
                innerRef,
                pObject,
                proxyOptions);

        /// <summary>
        /// This runs the same query as TryCreate but builds a proxy instead of a wrapper. Null
        /// means the object lacks the desktop-device interface.
        /// </summary>
        internal static new IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompDesktopDeviceUnknown> spDevice = default;

            return pUnknown->QueryInterface(__uuidof<IDCompDesktopDeviceUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? CreateProxy(
                    innerRef,
                    spDevice.Get(),
                    proxyOptions)
                : null;
        }

        /// <summary>
        /// As a ref struct it can only live on the stack and cannot be stored or captured. That
        /// confines the raw pointer it exposes to a single call.
        /// </summary>
        protected new readonly ref
        struct SelfHandle
        {
            private readonly DCompositionDesktopDevice self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionDesktopDevice self)
            {
                // Checking for disposal before storing self means a disposed wrapper throws before
                // any native pointer is read.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// The native object is read without this code taking a new reference, so the pointer
            /// is only used while the handle is in scope.
            /// </summary>
            public IDCompDesktopDeviceUnknown* pDCompositionDesktopDevice
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompDesktopDeviceUnknown*)self.DangerousGetNativeObjectNoAddRef();
            }

            /// <summary>
            /// GC.KeepAlive keeps self reachable up to this point, so the wrapper outlives the
            /// native call made through its pointer.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() =>
                GC.KeepAlive(self);
        }
    }
}
