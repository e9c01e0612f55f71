/*
 * Wraps the DXGI debug COM interfaces in managed reference objects. GetInstance asks DXGI for the
 * debug interface and wraps the pointer it returns. TryCreate and TryCreateProxy query an existing
 * IUnknown and return null when it lacks the interface. Every member that calls into native code
 * first acquires a SelfHandle. The handle checks that the wrapper is not disposed and keeps the
 * wrapper reachable until the call returns. DxgiDebug1 adds per-thread leak tracking and hides the
 * base handle with one typed for IDXGIDebug1.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [ComObjectRefImpl<IDXGIDebug>]
    internal class DxgiDebug
        : ComObjectRef, IDxgiDebug
    {
        public static IDxgiDebug GetInstance()
        {
            return GetInstance<IDXGIDebug, IDxgiDebug>();
        }

        /// <summary>
        /// Both GetInstance overloads share this method. TNative selects the interface ID requested
        /// from DXGI, and TManaged is the managed interface the wrapper is returned as.
        /// </summary>
        protected static unsafe TManaged GetInstance<TNative, TManaged>()
            where TNative : unmanaged, IUnknown.Interface
            where TManaged : class, IObjectRef
        {
            using ComPtr<TNative> spInstance = default;
            // A failing HRESULT throws here, so the pointer is wrapped only after DXGI has filled
            // it.
            DirectX.DXGIGetDebugInterface1(
                Flags: 0,
                riid: (Guid*)Windows.__uuidof<TNative>(),
                pDebug: (void**)spInstance.GetAddressOf()).ThrowOnError();
            // The ComPtr is disposed when this method returns, which releases the reference it
            // holds.
            return ComObjectRef.CreateRef<TManaged>(spInstance).NotNull();
        }

        public unsafe DxgiDebug(IDXGIDebug* pObject)
            : base((IUnknown*)pObject!)
        {
        }

        public unsafe void ReportLiveObjects(Guid apiid, DxgiDebugReportLiveObjectsFlags flags)
        {
            // The handle throws if this wrapper was disposed. It also keeps the wrapper reachable
            // until the native call below has returned.
            using var self = this.AcquireSelfHandle();

            // The managed flags are cast straight to DXGI_DEBUG_RLO_FLAGS, so their numeric values
            // pass through unchanged and must match the native bits.
            self.pDXGIDebug->ReportLiveObjects(
                apiid,
                (DXGI_DEBUG_RLO_FLAGS)flags).ThrowOnError();
        }

        /// <summary>
        /// Because this is a ref struct it cannot escape the method that acquired it. The raw
        /// pointer it exposes therefore stays tied to that using scope.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiDebug self;

            /// <summary>
            /// The pointer is read without adding a reference, so it is valid only while the owning
            /// wrapper is alive and undisposed.
            /// </summary>
            public unsafe IDXGIDebug* pDXGIDebug
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIDebug*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiDebug self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static unsafe DxgiDebug Create(IDXGIDebug* pObject) => new DxgiDebug(pObject);

        internal static unsafe DxgiDebug? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIDebug> spDXGIDebug = default;
            // A failed query, for example on an object that does not implement IDXGIDebug, yields
            // null rather than an exception.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDebug>(),
                ppvObject: (void**)spDXGIDebug.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                // The ComPtr still releases its own reference when this method exits.
                return Create(spDXGIDebug.Get());
            }
            else
            {
                return null;
            }
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIDebug* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiDebugProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIDebug> spDXGIDebug = default;
            // This runs the same query as TryCreate. On success, the pointer is wrapped as a proxy
            // around innerRef instead of as a standalone reference.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDebug>(),
                ppvObject: (void**)spDXGIDebug.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                var result = CreateProxy(innerRef, spDXGIDebug.Get(), proxyOptions);
                return result;
            }
            else
            {
                return null;
            }
        }
    }

    [ComObjectRefImpl<IDXGIDebug1>]
    internal class DxgiDebug1
        : DxgiDebug, IDxgiDebug1
    {
        /// <summary>
        /// The new keyword hides the base GetInstance, so calling it through DxgiDebug1 requests
        /// IDXGIDebug1 and returns IDxgiDebug1.
        /// </summary>
        public static new IDxgiDebug1 GetInstance()
        {
            return DxgiDebug.GetInstance<IDXGIDebug1, IDxgiDebug1>();
        }

        /// <summary>
        /// Passing the pointer up as IDXGIDebug* works because IDXGIDebug1 extends IDXGIDebug. The
        /// inherited ReportLiveObjects then calls into the same native object.
        /// </summary>
        public unsafe DxgiDebug1(IDXGIDebug1* pObject)
            : base((IDXGIDebug*)pObject)
        {
        }

        public unsafe bool IsLeakTrackingEnabledForThread
        {
            get
            {
                using var self = this.AcquireSelfHandle();

                // The native BOOL is converted to bool, with any nonzero value meaning true.
                return (bool)self.pDXGIDebug1->IsLeakTrackingEnabledForThread();
            }
        }

        /// <summary>
        /// This setting is per thread, so it changes leak tracking only for the thread that calls
        /// it.
        /// </summary>
        public unsafe void DisableLeakTrackingForThread()
        {
            using var self = this.AcquireSelfHandle();

            self.pDXGIDebug1->DisableLeakTrackingForThread();
        }

        public unsafe void EnableLeakTrackingForThread()
        {
            using var self = this.AcquireSelfHandle();

            self.pDXGIDebug1->EnableLeakTrackingForThread();
        }

        /// <summary>
        /// This hides the base SelfHandle, so AcquireSelfHandle inside this class returns a handle
        /// that exposes the pointer as IDXGIDebug1.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiDebug1 self;

            public unsafe IDXGIDebug1* pDXGIDebug1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIDebug1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiDebug1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static unsafe DxgiDebug1 Create(IDXGIDebug1* pObject) => new DxgiDebug1(pObject);

        /// <summary>
        /// This queries for IDXGIDebug1 specifically. An object that implements only IDXGIDebug
        /// yields null here, even though DxgiDebug.TryCreate would succeed on it.
        /// </summary>
        internal static unsafe DxgiDebug1? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIDebug1> spDXGIDebug1 = default;
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDebug1>(),
                ppvObject: (void**)spDXGIDebug1.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                return Create(spDXGIDebug1.Get());
            }
            else
            {
                return null;
            }
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIDebug1* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiDebug1Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIDebug1> spDXGIDebug1 = default;
            // This mirrors the base TryCreateProxy but requires IDXGIDebug1 and wraps the result
            // in DxgiDebug1Proxy.
            bool proxied = pUnknown->QueryInterface(
                riid: Windows.__uuidof<IDXGIDebug1>(),
                ppvObject: (void**)spDXGIDebug1.GetAddressOf()).SUCCEEDED;

            if (proxied)
            {
                var result = CreateProxy(innerRef, spDXGIDebug1.Get(), proxyOptions);
                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
