/*
 * Wraps a native ID3D11Texture3D pointer as a D3D11Resource subclass. Wrapping happens either
 * directly from a typed pointer or after querying an IUnknown, where a failed query gives null.
 * Each of those has a proxy form that produces a D3D11Texture3DProxy from an inner reference and
 * options. Calls needing the native pointer get it from a SelfHandle, which performs the wrapper's
 * disposal check and keeps the wrapper alive while the handle is in scope.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using HResult = TerraFX.Interop.Windows.HRESULT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct3D11
{
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11Texture3D>]
    internal unsafe class D3D11Texture3D
        : D3D11Resource,
          ID3D11Texture3D
    {
        /// <summary>
        /// In COM, ID3D11Texture3D extends ID3D11Resource, so the resource base can take this
        /// pointer directly.
        /// </summary>
        public D3D11Texture3D(TerraFX.Interop.DirectX.ID3D11Texture3D* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11Resource*)pObject)
        {
        }

        /// <summary>
        /// Hides the inherited AcquireSelfHandle and returns the handle that exposes the 3D texture
        /// pointer type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static new D3D11Texture3D? Create(TerraFX.Interop.DirectX.ID3D11Texture3D* pObject)
        {
            return new D3D11Texture3D(pObject);
        }

        internal static new D3D11Texture3D? TryCreate(IUnknown* pUnknown)
        {
            // This is the same disposable ComPtr as in the other factories, written with var; its
            // reference is released at method exit, after Create has run.
            using var d3d11Texture3D = default(ComPtr<TerraFX.Interop.DirectX.ID3D11Texture3D>);
            // A non-3D-texture object makes QueryInterface fail, and the method then returns null.
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Texture3D>(), (void**)d3d11Texture3D.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(d3d11Texture3D.Get())
                : null;
        }

        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11Texture3D* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11Texture3DProxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            // Same query as TryCreate, but on success the pointer and options go to CreateProxy.
            using var d3d11Texture3D = default(ComPtr<TerraFX.Interop.DirectX.ID3D11Texture3D>);
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Texture3D>(), (void**)d3d11Texture3D.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, d3d11Texture3D.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// As a ref struct, the handle and the pointer it exposes cannot outlive the enclosing
        /// using block.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11Texture3D self;

            public TerraFX.Interop.DirectX.ID3D11Texture3D* pD3D11Texture3D
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11Texture3D*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Texture3D self)
            {
                // The disposal check runs before the handle stores the wrapper.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Holds the wrapper reachable until the scope ends, so it cannot be finalized
                // mid-call.
                GC.KeepAlive(self);
            }
        }
    }
}
