/*
 * Gives a native ID3D11ShaderResourceView pointer a managed wrapper based on D3D11DeviceChild.
 * Create wraps a pointer of that type directly. TryCreate queries an IUnknown first and turns a
 * failed query into null instead of an exception. The two proxy factories repeat that split to
 * produce a D3D11ShaderResourceViewProxy. Code that calls the view's native methods takes a
 * SelfHandle from AcquireSelfHandle and reads the typed pointer from it while the handle's using
 * scope lasts.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11ShaderResourceView>]
    internal unsafe class D3D11ShaderResourceView
        : D3D11DeviceChild,
          ID3D11ShaderResourceView
    {
        /// <summary>
        /// A shader resource view is an ID3D11DeviceChild in COM, so the cast only changes the
        /// static pointer type for the base class.
        /// </summary>
        public D3D11ShaderResourceView(TerraFX.Interop.DirectX.ID3D11ShaderResourceView* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static new D3D11ShaderResourceView? Create(TerraFX.Interop.DirectX.ID3D11ShaderResourceView* pObject)
        {
            return new D3D11ShaderResourceView(pObject);
        }

        internal static new D3D11ShaderResourceView? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11ShaderResourceView> d3d11ShaderResourceView = default;
            // QueryInterface returns a failing HRESULT when pUnknown is not a shader resource
            // view; the check below turns that into a null result.
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11ShaderResourceView>(), (void**)d3d11ShaderResourceView.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(d3d11ShaderResourceView.Get())
                : null;
        }

        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11ShaderResourceView* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11ShaderResourceViewProxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11ShaderResourceView> d3d11ShaderResourceView = default;
            HResult hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11ShaderResourceView>(), (void**)d3d11ShaderResourceView.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, d3d11ShaderResourceView.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// The stack-only ref struct keeps the borrowed pointer from being stored in a field or
        /// captured beyond the using block that created it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11ShaderResourceView self;

            public TerraFX.Interop.DirectX.ID3D11ShaderResourceView* pD3D11ShaderResourceView
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11ShaderResourceView*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11ShaderResourceView self)
            {
                // Runs VerifyNotDisposed before storing the wrapper, ahead of any pointer read
                // through the handle.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Prevents the wrapper from becoming unreachable, and so from being finalized,
                // before the native work in the using block is done.
                GC.KeepAlive(self);
            }
        }
    }
}
