/*
 * Wraps a native Direct2D device and exposes its DXGI device, texture memory budget, rendering
 * priority, device context creation and resource clearing. Every member first calls
 * AcquireSelfHandle, which throws if the object is disposed and, when the handle is disposed,
 * keeps the wrapper reachable so the raw native pointer stays usable for the whole call. The DXGI
 * device wrapper is fetched on first read, cached in a field and freed along with this object in
 * Dispose.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1Device6>]
    internal partial class D2D1Device6
        : D2D1Resource,
        IDevice
    {
        /// <summary>
        /// Stays null until DxgiDevice is first read successfully, and also after a failed native
        /// query.
        /// </summary>
        private IDxgiDevice? dxgiDevice;

        public unsafe D2D1Device6(ID2D1Device6* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The cached DXGI wrapper is released before the base class disposes the device
            // itself.
            DisposableUtil.Free(ref this.dxgiDevice, disposing);
            base.Dispose(disposing);
        }

        public unsafe IDxgiDevice? DxgiDevice
        {
            get
            {
                using var self = AcquireSelfHandle();

                if (dxgiDevice is null)
                {
                    using ComPtr<IDXGIDevice> spDxgiDevice = default;

                    // Nothing is cached on failure, so the next read of DxgiDevice asks the native
                    // device again.
                    if (self.pD2D1Device6->GetDxgiDevice(spDxgiDevice.GetAddressOf()).FAILED)
                    {
                        return null;
                    }

                    this.dxgiDevice = ComObjectRef.CreateRef<IDxgiDevice>(spDxgiDevice)
                        .NotNull();
                }

                return this.dxgiDevice;
            }
        }

        public unsafe long MaximumTextureMemory
        {
            get
            {
                using var self = AcquireSelfHandle();
                return (long)self.pD2D1Device6->GetMaximumTextureMemory();
            }

            set
            {
                using var self = AcquireSelfHandle();
                // The value is reinterpreted as unsigned, so a negative budget such as -1 becomes
                // ulong.MaxValue.
                self.pD2D1Device6->SetMaximumTextureMemory((ulong)value);
            }
        }

        public unsafe RenderingPriority RenderingPriority
        {
            get
            {
                using var self = AcquireSelfHandle();
                return (RenderingPriority)self.pD2D1Device6->GetRenderingPriority();
            }

            set
            {
                using var self = AcquireSelfHandle();
                // The managed enum is cast straight to D2D1_RENDERING_PRIORITY, so both must share
                // the same numeric values.
                self.pD2D1Device6->SetRenderingPriority((D2D1_RENDERING_PRIORITY)value);
            }
        }

        public unsafe IDeviceContext CreateDeviceContext(DeviceContextOptions options)
        {
            using var scope = Systrace.BeginEvent("D2D1Device6::CreateDeviceContext");
            using var self = AcquireSelfHandle();

            using ComPtr<ID2D1DeviceContext6> spDeviceContext6 = default;

            // ThrowOnError turns a failing HRESULT into an exception, so unlike DxgiDevice this
            // method never returns null.
            self.pD2D1Device6->CreateDeviceContext((D2D1_DEVICE_CONTEXT_OPTIONS)options, spDeviceContext6.GetAddressOf())
                .ThrowOnError();

            return ComObjectRef.CreateRef<IDeviceContext>(spDeviceContext6).NotNull();
        }

        public unsafe void ClearResources(int millisecondsSinceUse)
        {
            using var self = AcquireSelfHandle();
            // A negative age wraps when cast, for example -1 becomes uint.MaxValue milliseconds.
            self.pD2D1Device6->ClearResources((uint)millisecondsSinceUse);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// Being a ref struct, the handle lives only on the stack, and it is meant to be scoped
        /// with using around each native call.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1Device6 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1Device6 self)
            {
                // A disposed wrapper throws here, before any native pointer is handed out.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeping the wrapper reachable until this point stops it from being collected
                // while a native call still uses its pointer.
                GC.KeepAlive(this.self);
            }

            public unsafe ID2D1Device6* pD2D1Device6
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1Device6*)this.self.DangerousGetNativeObjectNoAddRef();
            }
        }
    }
}
