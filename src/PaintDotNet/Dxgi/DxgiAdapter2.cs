/*
 * Wraps a native IDXGIAdapter2 as the level after DxgiAdapter1 and follows the same pattern. A
 * SelfHandle, checked for disposal, borrows the native pointer. Static factories wrap a known
 * pointer, query an IUnknown for IDXGIAdapter2, or build a DxgiAdapter2Proxy. A failed query
 * yields null rather than an exception, which lets callers probe which adapter level an object
 * supports.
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
    [ComObjectRefImpl<IDXGIAdapter2>]
    internal unsafe partial class DxgiAdapter2 : DxgiAdapter1, IDxgiAdapter2
    {
        /// <summary>
        /// Separate from the base class's private description field; this one is typed as
        /// DxgiAdapterDescription2.
        /// </summary>
        private DxgiAdapterDescription2? description;

        public DxgiAdapter2(IDXGIAdapter2* pObject)
            : base((IDXGIAdapter1*)pObject)
        {
        }

        /// <summary>
        /// Hides the base AcquireSelfHandle with new, so code in this class gets a handle that
        /// exposes IDXGIAdapter2*; code typed as DxgiAdapter1 still gets the base handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiAdapter2 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiAdapter2 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// Points at the same native object as the base handle's pointer, cast to the wider
            /// interface; no reference count is added.
            /// </summary>
            public IDXGIAdapter2* pDXGIAdapter2
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIAdapter2*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }

        internal static DxgiAdapter2 Create(IDXGIAdapter2* pObject)
        {
            return new DxgiAdapter2(pObject);
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static new DxgiAdapter2? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIAdapter2> pNativeObject = default;
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter2>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            return Create(pNativeObject.Get());
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIAdapter2* pObject, ObjectRefProxyOptions proxyOptions)
        {
            var result = new DxgiAdapter2Proxy(innerRef, pObject, proxyOptions);
            return result;
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIAdapter2> pNativeObject = default;
            // When the object does not expose IDXGIAdapter2, no proxy is built and null comes
            // back, even if an older adapter interface is available.
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter2>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            var result = CreateProxy(innerRef, pNativeObject.Get(), proxyOptions);
            return result;
        }

        /// <summary>
        /// Re-implemented at this level so the IDxgiAdapter member maps to this class; it forwards
        /// to the public CheckInterfaceSupport.
        /// </summary>
        long? IDxgiAdapter.CheckInterfaceSupport(in Guid interfaceName)
        {
            return CheckInterfaceSupport(in interfaceName);
        }
    }
}
