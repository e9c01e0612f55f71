/*
 * Wraps a native ID3D11Resource pointer in a managed object derived from D3D11DeviceChild. Create
 * wraps a pointer already of that type, while TryCreate first queries an IUnknown for the
 * interface and returns null if the query fails. The proxy factories take the same two paths but
 * build a D3D11ResourceProxy from an inner reference and options. Native calls go through
 * SelfHandle, which checks the wrapper and keeps it alive for the length of a using scope.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11Resource>]
    internal unsafe class D3D11Resource
        : D3D11DeviceChild,
          ID3D11Resource
    {
        /// <summary>
        /// ID3D11Resource derives from ID3D11DeviceChild in COM, so the same pointer is valid for
        /// the base constructor.
        /// </summary>
        public D3D11Resource(TerraFX.Interop.DirectX.ID3D11Resource* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static new D3D11Resource? Create(TerraFX.Interop.DirectX.ID3D11Resource* pObject)
        {
            return new D3D11Resource(pObject);
        }

        internal static new D3D11Resource? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> d3d11Resource = default;
            // The using ComPtr releases the reference QueryInterface added when the method
            // returns, after Create has already run on the pointer.
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Resource>(), (void**)d3d11Resource.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(d3d11Resource.Get())
                : null;
        }

        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11Resource* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11ResourceProxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> d3d11Resource = default;
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Resource>(), (void**)d3d11Resource.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, d3d11Resource.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// As a ref struct the handle cannot leave the stack, so the pointer it exposes is only
        /// reachable inside the caller's using block.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11Resource self;

            public TerraFX.Interop.DirectX.ID3D11Resource* pD3D11Resource
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11Resource*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Resource self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable up to this point, so it cannot be finalized while
                // native code still uses its pointer.
                GC.KeepAlive(self);
            }
        }
    }
}
