/*
 * Wraps native DXGI device interfaces in four managed classes, one per interface version, where
 * DxgiDevice reads the adapter and GPU thread priority and DxgiDevice3 adds Trim. Every member
 * first acquires a SelfHandle, which rejects a disposed wrapper, hands out the stored native
 * pointer cast to that class's interface, and keeps the wrapper reachable until the handle is
 * disposed after the native call. Each class also has static factories: Create wraps a pointer
 * already of the exact interface, while TryCreate and TryCreateProxy first query an arbitrary COM
 * object for that interface and return null when it is not exposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi
{
    using Windows = TerraFX.Interop.Windows.Windows;
    /// <summary>
    /// Wraps a device to expose its adapter and GPU thread priority. The adapter wrapper is cached
    /// and owned by this instance.
    /// </summary>
    [ComObjectRefImpl<IDXGIDevice>]
    internal class DxgiDevice
        : DxgiObject, IDxgiDevice
    {
        /// <summary>
        /// Null until Adapter is first read; after that it holds the one adapter wrapper returned
        /// on every read.
        /// </summary>
        private IDxgiAdapter? adapter;

        /// <summary>
        /// IDXGIDevice derives from IDXGIObject, so the cast is sound and the base stores the same
        /// object that SelfHandle later casts back.
        /// </summary>
        public unsafe DxgiDevice(IDXGIDevice* pObject)
            : base((IDXGIObject*)pObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Freed before the base releases the device so the cached adapter never outlives its
            // owner.
            DisposableUtil.Free(ref this.adapter!, disposing);
            base.Dispose(disposing);
        }

        public unsafe IDxgiAdapter Adapter
        {
            get
            {
                // Acquired before the cache check so a disposed device throws even when the
                // adapter is already cached.
                using var self = this.AcquireSelfHandle();

                // Fetched once; later reads return the same wrapper, which callers must not
                // dispose.
                if (this.adapter is null)
                {
                    using ComPtr<IDXGIAdapter> spAdapter = default;
                    // GetAdapter writes an adapter pointer with its own reference into the ComPtr
                    // slot; that reference is released when the using block ends, after CreateRef
                    // has built the wrapper. If the call fails, ThrowOnError throws, the cache
                    // stays null and the next read tries again.
                    self.pDXGIDevice->GetAdapter(spAdapter.GetAddressOf()).ThrowOnError();
                    // NotNull rejects a null result, so a successful read never caches null.
                    this.adapter = ComObjectRef.CreateRef<IDxgiAdapter>(spAdapter).NotNull();
                }

                return this.adapter;
            }
        }

        // https://docs.microsoft.com/en-US/windows/win32/api/dxgi/nf-dxgi-idxgidevice-getgputhreadpriority
        // https://docs.microsoft.com/en-US/windows/win32/api/dxgi/nf-dxgi-idxgidevice-setgputhreadpriority
        public unsafe int GpuThreadPriority
        {
            // Native priority is a relative value; the native call rejects values outside its
            // accepted range and ThrowOnError turns that into an exception.
            get
            {
                // A disposed device throws here, before the native pointer is read.
                using var self = this.AcquireSelfHandle();

                // Zero-initialised so the pointer passed to the native call targets a defined
                // local; on a failure HRESULT ThrowOnError throws and the value is never returned.
                int value = default;
                self.pDXGIDevice->GetGPUThreadPriority(&value).ThrowOnError();
                return value;
            }

            set
            {
                using var self = this.AcquireSelfHandle();

                // The value is passed through unchanged, with no range check on this side.
                self.pDXGIDevice->SetGPUThreadPriority(value).ThrowOnError();
            }
        }

        /// <summary>
        /// Being a ref struct, the handle cannot be stored in a field or outlive the method that
        /// acquired it, which bounds how long the raw pointer it hands out is meant to be used.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiDevice self;

            /// <summary>
            /// No reference is added; the pointer is valid only while the wrapper is alive, which
            /// the handle ensures until it is disposed.
            /// </summary>
            public unsafe IDXGIDevice* pDXGIDevice
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIDevice*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiDevice self)
            {
                // Runs before the field is set, so a disposed wrapper throws before any caller can
                // read the pointer.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// Keeps the wrapper reachable until the end of the using scope, so finalisation cannot
            /// release the native object while a call through the pointer is still running.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }

        /// <summary>
        /// Derived classes hide this with new, so inside each class the call binds to that class's
        /// own handle type, while members declared here still get this base handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// Expects a pointer that really is an IDXGIDevice; no interface query is made here.
        /// </summary>
        internal static unsafe DxgiDevice Create(IDXGIDevice* pObject) => new DxgiDevice(pObject);

        internal static unsafe DxgiDevice? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIDevice> spDXGIDevice = default;
            // On success the ComPtr holds a new reference, released when this method returns after
            // Create has run; on failure the method returns null instead of throwing.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice>(),
                ppvObject: (void**)spDXGIDevice.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                return Create(spDXGIDevice.Get());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Pairs innerRef with the device pointer in a proxy; unlike TryCreateProxy it makes no
        /// interface check.
        /// </summary>
        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIDevice* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiDeviceProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIDevice> spDXGIDevice = default;
            // The same query as TryCreate, but a success goes to CreateProxy together with
            // innerRef and the options.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice>(),
                ppvObject: (void**)spDXGIDevice.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                var result = CreateProxy(innerRef, spDXGIDevice.Get(), proxyOptions);
                return result;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// DxgiDevice1, DxgiDevice2 and DxgiDevice3 each shadow SelfHandle so the handle exposes the
    /// pointer typed to their own interface version.
    /// </summary>
    [ComObjectRefImpl<IDXGIDevice1>]
    internal class DxgiDevice1
        : DxgiDevice, IDxgiDevice1
    {
        /// <summary>
        /// IDXGIDevice1 derives from IDXGIDevice, so the base stores the same object and its
        /// Adapter and GpuThreadPriority members work unchanged.
        /// </summary>
        public unsafe DxgiDevice1(IDXGIDevice1* pObject)
            : base((IDXGIDevice*)pObject)
        {
        }

        /// <summary>
        /// Hides the base accessor so code in this class gets the handle for this interface
        /// version.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// The pointer must already be an IDXGIDevice1, because later handle casts rely on it.
        /// </summary>
        internal static unsafe DxgiDevice1 Create(IDXGIDevice1* pObject) => new DxgiDevice1(pObject);

        /// <summary>
        /// QueryInterface fails on devices that only implement an earlier interface version, giving
        /// null here.
        /// </summary>
        internal static unsafe DxgiDevice1? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIDevice1> spDXGIDevice1 = default;
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice1>(),
                ppvObject: (void**)spDXGIDevice1.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                return Create(spDXGIDevice1.Get());
            }
            else
            {
                return null;
            }
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIDevice1* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiDevice1Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIDevice1> spDXGIDevice1 = default;
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice1>(),
                ppvObject: (void**)spDXGIDevice1.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                var result = CreateProxy(innerRef, spDXGIDevice1.Get(), proxyOptions);
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Hides the base handle; the pDXGIDevice1 getter's cast is sound only because the
        /// constructor received an IDXGIDevice1.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiDevice1 self;

            public unsafe IDXGIDevice1* pDXGIDevice1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIDevice1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiDevice1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }

    /// <summary>
    /// Adds no members of its own beyond the version-typed handle and factories; DxgiDevice3 builds
    /// on it.
    /// </summary>
    [ComObjectRefImpl<IDXGIDevice2>]
    internal class DxgiDevice2
        : DxgiDevice1, IDxgiDevice2
    {
        /// <summary>
        /// IDXGIDevice2 derives from IDXGIDevice1, so the pointer passes up the chain to the base
        /// unchanged.
        /// </summary>
        public unsafe DxgiDevice2(IDXGIDevice2* pObject)
            : base((IDXGIDevice1*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static unsafe DxgiDevice2 Create(IDXGIDevice2* pObject) => new DxgiDevice2(pObject);

        internal static unsafe DxgiDevice2? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIDevice2> spDXGIDevice2 = default;
            // Fails on devices that expose only IDXGIDevice or IDXGIDevice1, and the method then
            // returns null.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice2>(),
                ppvObject: (void**)spDXGIDevice2.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                return Create(spDXGIDevice2.Get());
            }
            else
            {
                return null;
            }
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIDevice2* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiDevice2Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIDevice2> spDXGIDevice2 = default;
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice2>(),
                ppvObject: (void**)spDXGIDevice2.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                var result = CreateProxy(innerRef, spDXGIDevice2.Get(), proxyOptions);
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Exposes the stored pointer as IDXGIDevice2, which is valid because only an IDXGIDevice2
        /// reaches this class's constructor.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiDevice2 self;

            public unsafe IDXGIDevice2* pDXGIDevice2
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIDevice2*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiDevice2 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }

    /// <summary>
    /// Adds Trim, which needs the version 3 device interface.
    /// </summary>
    [ComObjectRefImpl<IDXGIDevice3>]
    internal class DxgiDevice3
        : DxgiDevice2, IDxgiDevice3
    {
        /// <summary>
        /// IDXGIDevice3 derives from IDXGIDevice2, so one stored object serves every level of the
        /// chain.
        /// </summary>
        public unsafe DxgiDevice3(IDXGIDevice3* pObject)
            : base((IDXGIDevice2*)pObject)
        {
        }

        // https://docs.microsoft.com/en-US/windows/win32/api/dxgi1_3/nn-dxgi1_3-idxgidevice3
        // https://docs.microsoft.com/en-US/windows/win32/api/dxgi1_3/nf-dxgi1_3-idxgidevice3-trim
        public unsafe void Trim()
        {
            // Trim returns void, so there is no HRESULT to check; the handle's disposed check is
            // the only failure this method raises itself.
            using var self = this.AcquireSelfHandle();

            self.pDXGIDevice3->Trim();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            // Without this hiding accessor, Trim would bind to DxgiDevice2.SelfHandle, which has
            // no pDXGIDevice3 property.
            return new SelfHandle(this);
        }

        internal static unsafe DxgiDevice3 Create(IDXGIDevice3* pObject) => new DxgiDevice3(pObject);

        /// <summary>
        /// Null on devices older than version 3, so callers must handle the absence of Trim.
        /// </summary>
        internal static unsafe DxgiDevice3? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIDevice3> spDXGIDevice3 = default;
            // A device that does not expose IDXGIDevice3 makes this query fail, so the method
            // returns null.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice3>(),
                ppvObject: (void**)spDXGIDevice3.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                return Create(spDXGIDevice3.Get());
            }
            else
            {
                return null;
            }
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIDevice3* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiDevice3Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIDevice3> spDXGIDevice3 = default;
            // On success the proxy is built from the queried pointer before the ComPtr releases
            // its reference at method exit.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDevice3>(),
                ppvObject: (void**)spDXGIDevice3.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                var result = CreateProxy(innerRef, spDXGIDevice3.Get(), proxyOptions);
                return result;
            }
            else
            {
                return null;
            }
        }

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiDevice3 self;

            /// <summary>
            /// Valid only because the constructor takes an IDXGIDevice3; the cast itself does no
            /// check.
            /// </summary>
            public unsafe IDXGIDevice3* pDXGIDevice3
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIDevice3*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiDevice3 self)
            {
                // The disposed check runs before any pointer access, as in the other handles.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }
}
