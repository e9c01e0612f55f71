/*
 * Wraps a native ID3D11Texture2D pointer in a class built on D3D11Resource, and adds a Description
 * property that reads the texture's settings back from the native object. The factories split two
 * ways. Create and CreateProxy wrap a pointer already of the 2D texture type, the latter as a
 * D3D11Texture2DProxy. TryCreate and TryCreateProxy first query an IUnknown and return null if the
 * query fails. Description, like any native call, runs inside a SelfHandle scope that checks the
 * wrapper first and keeps it alive until the call is done.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11Texture2D>]
    internal unsafe class D3D11Texture2D
        : D3D11Resource,
          ID3D11Texture2D
    {
        public D3D11Texture2D(TerraFX.Interop.DirectX.ID3D11Texture2D* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11Resource*)pObject)
        {
        }

        /// <summary>
        /// Each read makes a fresh GetDesc call, so the result reflects the native texture at that
        /// moment rather than a cached copy.
        /// </summary>
        public D3D11Texture2DDesc Description
        {
            get
            {
                using SelfHandle hSelf = AcquireSelfHandle();

                D3D11_TEXTURE2D_DESC desc = default;
                // GetDesc fills the zero-initialized native struct through its address.
                hSelf.pD3D11Texture2D->GetDesc(&desc);

                // Unsafe.BitCast requires both structs to be the same size and simply reinterprets
                // the bits. D3D11Texture2DDesc must therefore keep the native field order and
                // widths, with each UINT read as an int.
                return Unsafe.BitCast<D3D11_TEXTURE2D_DESC, D3D11Texture2DDesc>(desc);
            }
        }

        /// <summary>
        /// Hides D3D11Resource.AcquireSelfHandle so Description can reach pD3D11Texture2D directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static new D3D11Texture2D? Create(TerraFX.Interop.DirectX.ID3D11Texture2D* pObject)
        {
            return new D3D11Texture2D(pObject);
        }

        internal static new D3D11Texture2D? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Texture2D> d3d11Texture2D = default;
            // If pUnknown is not a 2D texture the query fails and no wrapper is made; on success
            // the ComPtr's reference is released once Create has returned.
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Texture2D>(), (void**)d3d11Texture2D.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(d3d11Texture2D.Get())
                : null;
        }

        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11Texture2D* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11Texture2DProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Proxy counterpart of TryCreate, forwarding innerRef and proxyOptions with the queried
        /// pointer.
        /// </summary>
        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Texture2D> d3d11Texture2D = default;
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Texture2D>(), (void**)d3d11Texture2D.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, d3d11Texture2D.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Stack-only, so the pointer it hands out stays inside the using block in which the handle
        /// was made.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11Texture2D self;

            public TerraFX.Interop.DirectX.ID3D11Texture2D* pD3D11Texture2D
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11Texture2D*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Texture2D self)
            {
                // VerifyNotDisposed runs before the handle is usable, so Description checks the
                // wrapper before calling GetDesc.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until after GetDesc and any other native call made
                // through the pointer.
                GC.KeepAlive(self);
            }
        }
    }
}
