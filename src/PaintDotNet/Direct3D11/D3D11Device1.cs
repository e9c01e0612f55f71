/*
 * Wraps a native ID3D11Device1 pointer in a managed object that extends the ID3D11Device wrapper
 * with the ImmediateContext1 property. The static factories query an IUnknown for the interface
 * and return null when it is absent. They build either a direct wrapper or a proxy around an
 * existing object reference. Every native call first acquires a SelfHandle. Its constructor
 * verifies that the wrapper is not disposed, its pointer property exposes the native interface,
 * and its Dispose keeps the wrapper reachable until the native call has returned.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using NativeID3D11Device1 = TerraFX.Interop.DirectX.ID3D11Device1;
using NativeID3D11Device = TerraFX.Interop.DirectX.ID3D11Device;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// Managed wrapper over ID3D11Device1: it adds the immediate context of the newer context interface.
    /// </summary>
    [ComObjectRefImpl<NativeID3D11Device1>]
    internal unsafe class D3D11Device1
        : D3D11Device,
          ID3D11Device1
    {
        /// <summary>
        /// A COM interface begins with the vtable of the interface it extends, so the same pointer
        /// can be handed to the base constructor as an ID3D11Device.
        /// </summary>
        public D3D11Device1(NativeID3D11Device1* pObject)
            : base((NativeID3D11Device*)pObject)
        {
        }

        /// <summary>
        /// Hides the base method so code in this class gets a handle typed for ID3D11Device1. A
        /// call made through a base-typed reference still gets the base handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11Device1 Create(NativeID3D11Device1* pObject) => new(pObject);

        /// <summary>
        /// Returns null when the object does not implement ID3D11Device1, instead of throwing.
        /// </summary>
        internal static new D3D11Device1? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<NativeID3D11Device1> pObject = default;
            // A successful QueryInterface puts a reference into the local ComPtr, and the using
            // declaration releases that reference on both branches when the method returns.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device1>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, NativeID3D11Device1* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11Device1Proxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<NativeID3D11Device1> pObject = default;
            // Same query as TryCreate, but on success it wraps innerRef in a proxy instead of a
            // plain wrapper. A failed query yields null and creates nothing.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device1>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }

        public ID3D11DeviceContext1 ImmediateContext1
        {
            get
            {
                using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext1> pContext = default;
                // The native call runs inside the handle, so the device wrapper cannot be
                // collected while its raw pointer is in use. The ComPtr's reference from
                // GetImmediateContext1 is released only after CreateRef has returned, because its
                // using scope ends with the getter.
                using (SelfHandle self = AcquireSelfHandle())
                {
                    self.pD3D11Device1->GetImmediateContext1(pContext.GetAddressOf());
                }

                return ComObjectRef.CreateRef<ID3D11DeviceContext1>(pContext.Get());
            }
        }

        /// <summary>
        /// Same lifetime rules as the base handle; only the pointer type differs.
        /// </summary>
        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11Device1 self;

            /// <summary>
            /// The check runs before anything is stored, so no handle ever exists for a disposed
            /// wrapper.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Device1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            public NativeID3D11Device1* pD3D11Device1
            {
                // The raw pointer is valid only while the handle is live. Because the handle is a
                // ref struct, it cannot be stored beyond the method that acquired it.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (NativeID3D11Device1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // KeepAlive marks the wrapper reachable up to this point, so the garbage collector
                // cannot reclaim it while only the raw pointer is being used.
                GC.KeepAlive(self);
            }
        }
    }
}
