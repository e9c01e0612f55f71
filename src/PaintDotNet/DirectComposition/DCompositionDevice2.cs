// Disable warning for missing XML docs.
#pragma warning disable 1591

using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using DeviceUnknown = global::TerraFX.Interop.DirectX.IDCompositionDevice2;

namespace PaintDotNet.DirectComposition
{
    /// <inheritdoc cref="ICompositionDevice2"/>
    [ComObjectRefImpl<IDCompositionDevice2>]
    internal unsafe class DCompositionDevice2
        : ComObjectRef,
          ICompositionDevice2
    {
        /// <summary>
        /// The subclasses for the desktop device and Device3 also reach this constructor, passing
        /// their pointers typed as IDCompositionDevice2.
        /// </summary>
        public DCompositionDevice2(DeviceUnknown* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// Every method here acquires the self handle first, so calling one on a disposed device
        /// throws before any native call. A failing HRESULT from Commit becomes an exception.
        /// </summary>
        public void Commit()
        {
            using var self = AcquireSelfHandle();

            self.pDCompositionDevice2->Commit()
                .ThrowOnError();
        }

        /// <summary>
        /// As with Commit, nothing is returned, and failure shows up only as an exception from
        /// ThrowOnError.
        /// </summary>
        public void WaitForCommitCompletion()
        {
            using var self = AcquireSelfHandle();

            self.pDCompositionDevice2->WaitForCommitCompletion()
                .ThrowOnError();
        }

        /// <summary>
        /// In an unchecked context a negative size wraps when cast to uint; for example, a width of
        /// -1 reaches the native call as 4294967295. The format and alpha-mode enums are passed by
        /// numeric value, so their members must match DXGI_FORMAT and DXGI_ALPHA_MODE.
        /// </summary>
        public ICompositionSurface CreateSurface(
            int width,
            int height,
            DxgiFormat pixelFormat,
            DxgiAlphaMode alphaMode)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IDCompositionSurface> spSurface = default;

            self.pDCompositionDevice2->CreateSurface(
                    (uint)width,
                    (uint)height,
                    (DXGI_FORMAT)pixelFormat,
                    (DXGI_ALPHA_MODE)alphaMode,
                    spSurface.GetAddressOf())
                .ThrowOnError();

            // The new surface pointer is wrapped as ICompositionSurface, and spSurface still drops
            // its own reference on return.
            return ComObjectRef.CreateRef<ICompositionSurface>(spSurface)
                .NotNull(nameof(ComObjectRef.CreateRef));
        }

        /// <summary>
        /// This uses the same int-to-uint and enum conversions as CreateSurface, with the sizes
        /// given as initial ones.
        /// </summary>
        public ICompositionVirtualSurface CreateVirtualSurface(
            int initialWidth,
            int initialHeight,
            DxgiFormat pixelFormat,
            DxgiAlphaMode alphaMode)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IDCompositionVirtualSurface> spVirtualSurface = default;

            self.pDCompositionDevice2->CreateVirtualSurface(
                    (uint)initialWidth,
                    (uint)initialHeight,
                    (DXGI_FORMAT)pixelFormat,
                    (DXGI_ALPHA_MODE)alphaMode,
                    spVirtualSurface.GetAddressOf())
                .ThrowOnError();

            return ComObjectRef.CreateRef<ICompositionVirtualSurface>(spVirtualSurface)
                .NotNull(nameof(ComObjectRef.CreateRef));
        }

        /// <summary>
        /// Needs no arguments. The native visual is wrapped as ICompositionVisual2 after the
        /// HRESULT check.
        /// </summary>
        public ICompositionVisual2 CreateVisual()
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IDCompositionVisual2> spVisual = default;

            self.pDCompositionDevice2->CreateVisual(spVisual.GetAddressOf())
                .ThrowOnError();

            return ComObjectRef.CreateRef<ICompositionVisual2>(spVisual)
                .NotNull();
        }

        /// <summary>
        /// Same pattern: create the clip natively, throw on failure, then wrap it as
        /// ICompositionRectangleClip.
        /// </summary>
        public ICompositionRectangleClip CreateRectangleClip()
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IDCompositionRectangleClip> spClip = default;

            self.pDCompositionDevice2->CreateRectangleClip(spClip.GetAddressOf())
                .ThrowOnError();

            return ComObjectRef.CreateRef<ICompositionRectangleClip>(spClip)
                .NotNull();
        }

        /// <summary>
        /// This method is not virtual, so every method in this class gets this handle and its
        /// IDCompositionDevice2 pointer, even when a subclass hides it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        internal static DCompositionDevice2 Create(DeviceUnknown* pObject) =>
            new(pObject);

        /// <summary>
        /// Returns null when pUnknown lacks IDCompositionDevice2. Subclass TryCreate methods hide
        /// this one, so the class named at the call decides which interface is requested.
        /// </summary>
        internal static DCompositionDevice2? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<DeviceUnknown> spDevice = default;

            // spDevice releases the QueryInterface reference on return, whether or not a wrapper
            // was created.
            return pUnknown->QueryInterface(__uuidof<DeviceUnknown>(), (void**)spDevice.GetAddressOf())
                .SUCCEEDED
                ? Create(spDevice.Get())
                : null;
        }

        /// <summary>
        /// pObject is used as given with no query, so it must already be an IDCompositionDevice2.
        /// </summary>
        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            DeviceUnknown* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.DCompositionDevice2Proxy(
                innerRef,
                pObject,
                proxyOptions);

        /// <summary>
        /// A failed query yields null, letting the caller treat the object as not being this device
        /// type.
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
        /// This is a stack-only handle; it cannot be stored, so the pointer it exposes stays tied
        /// to one call.
        /// </summary>
        protected readonly ref
        struct SelfHandle
        {
            private readonly DCompositionDevice2 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionDevice2 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// This is valid for subclass wrappers too, because their constructors hand the base
            /// the same object typed as IDCompositionDevice2.
            /// </summary>
            public DeviceUnknown* pDCompositionDevice2
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DeviceUnknown*)self.DangerousGetNativeObjectNoAddRef();
            }

            /// <summary>
            /// Keeps self reachable until the using scope ends; it does not release the native
            /// object.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() =>
                GC.KeepAlive(self);
        }
    }
}
