/*
 * Wraps a native IDXGIAdapter1 pointer in a managed object that sits one level above DxgiAdapter
 * in a chain of adapter wrappers. Methods reach the native object through a short-lived
 * SelfHandle. The handle first checks that the wrapper is not disposed, then keeps the wrapper
 * reachable until the handle itself is disposed. Static factories either wrap a pointer already
 * known to be IDXGIAdapter1 or ask an IUnknown for that interface and return null when it is not
 * offered. A matching pair of factories builds proxies instead of wrappers.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi
{
    [ComObjectRefImpl<IDXGIAdapter1>]
    internal unsafe partial class DxgiAdapter1 : DxgiAdapter, IDxgiAdapter1
    {
        /// <summary>
        /// Typed as DxgiAdapterDescription1. Each adapter level in this chain declares its own
        /// private description field with its own type, so the fields do not collide.
        /// </summary>
        private DxgiAdapterDescription1? description;

        /// <summary>
        /// The cast to IDXGIAdapter* is valid because IDXGIAdapter1 extends IDXGIAdapter and shares
        /// its vtable prefix.
        /// </summary>
        public DxgiAdapter1(IDXGIAdapter1* pObject)
            : base((IDXGIAdapter*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// A ref struct cannot be boxed, stored on the heap or captured by a lambda, so the raw
        /// pointer it hands out cannot outlive the using scope that acquired it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiAdapter1 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiAdapter1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// The pointer is obtained without an AddRef, so it is valid only while the wrapper
            /// lives; callers therefore read it inside a using over the handle.
            /// </summary>
            public IDXGIAdapter1* pDXGIAdapter1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIAdapter1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // KeepAlive keeps the wrapper reachable until this point, so the GC cannot collect
                // it while the borrowed pointer is still in use.
                GC.KeepAlive(self);
            }
        }

        internal static DxgiAdapter1 Create(IDXGIAdapter1* pObject)
        {
            return new DxgiAdapter1(pObject);
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static DxgiAdapter1? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIAdapter1> pNativeObject = default;
            // On success the ComPtr holds the reference that QueryInterface added and releases it
            // when the method returns; Create receives only the raw pointer.
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter1>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            return Create(pNativeObject.Get());
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIAdapter1* pObject, ObjectRefProxyOptions proxyOptions)
        {
            var result = new DxgiAdapter1Proxy(innerRef, pObject, proxyOptions);
            return result;
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIAdapter1> pNativeObject = default;
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter1>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            var result = CreateProxy(innerRef, pNativeObject.Get(), proxyOptions);
            return result;
        }

        long? IDxgiAdapter.CheckInterfaceSupport(in Guid interfaceName)
        {
            return CheckInterfaceSupport(in interfaceName);
        }
    }
}
