/*
 * Wraps a native ID3D11Device5 pointer and adds no device members beyond the ID3D11Device4
 * wrapper. It supplies only typed factories, proxy creation and a self handle typed for
 * ID3D11Device5. The constructor passes the pointer down the wrapper chain, cast at each level.
 * TryCreate and TryCreateProxy query an IUnknown and return null when the interface is missing, so
 * the newest available device version can be probed without exceptions.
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
using NativeID3D11Device5 = TerraFX.Interop.DirectX.ID3D11Device5;
using NativeID3D11Device4 = TerraFX.Interop.DirectX.ID3D11Device4;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// Managed wrapper over ID3D11Device5: it adds nothing the program calls beyond ID3D11Device4.
    /// </summary>
    [ComObjectRefImpl<NativeID3D11Device5>]
    internal unsafe class D3D11Device5
        : D3D11Device4,
          ID3D11Device5
    {
        /// <summary>
        /// The cast holds because ID3D11Device5 extends ID3D11Device4 and shares its leading vtable
        /// entries.
        /// </summary>
        public D3D11Device5(NativeID3D11Device5* pObject)
            : base((NativeID3D11Device4*)pObject)
        {
        }

        /// <summary>
        /// Hiding the base method gives code in this class a handle whose pointer is typed as
        /// ID3D11Device5. Inherited members keep using their own handles.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11Device5 Create(NativeID3D11Device5* pObject) => new(pObject);

        /// <summary>
        /// Returns null when the object does not implement ID3D11Device5, instead of throwing.
        /// </summary>
        internal static new D3D11Device5? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<NativeID3D11Device5> pObject = default;
            // The reference added by a successful query lives in the ComPtr and is released when
            // the method returns, on both branches.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device5>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, NativeID3D11Device5* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11Device5Proxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<NativeID3D11Device5> pObject = default;
            // Builds a D3D11Device5Proxy over innerRef on success and returns null on failure,
            // without throwing.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device5>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Same lifetime rules as the base handle; only the pointer type differs.
        /// </summary>
        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11Device5 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Device5 self)
            {
                // Checking before storing guarantees that every live handle refers to a wrapper
                // that was not disposed when the handle was acquired.
                self.VerifyNotDisposed();
                this.self = self;
            }

            public NativeID3D11Device5* pD3D11Device5
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (NativeID3D11Device5*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // KeepAlive stops the garbage collector from reclaiming the wrapper before the
                // handle is disposed, while the raw pointer may still be in use.
                GC.KeepAlive(self);
            }
        }
    }
}
