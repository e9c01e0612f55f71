/*
 * Wraps a native ID3D11SamplerState pointer as a D3D11DeviceChild-derived object. Create wraps a
 * pointer already of that type, while TryCreate first asks an IUnknown for the interface through
 * QueryInterface and yields null when the object does not implement it. CreateProxy and
 * TryCreateProxy mirror those two paths but return a D3D11SamplerStateProxy built from an inner
 * reference and options. Any native access goes through SelfHandle, obtained from
 * AcquireSelfHandle inside a using block.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11SamplerState>]
    internal unsafe class D3D11SamplerState
        : D3D11DeviceChild,
          ID3D11SamplerState
    {
        /// <summary>
        /// ID3D11SamplerState inherits ID3D11DeviceChild in COM, so the pointer can be passed to
        /// the base constructor unchanged.
        /// </summary>
        public D3D11SamplerState(TerraFX.Interop.DirectX.ID3D11SamplerState* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
        {
        }

        /// <summary>
        /// The new modifier hides the base AcquireSelfHandle, so calls made in this class get a
        /// handle typed for sampler states.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static new D3D11SamplerState? Create(TerraFX.Interop.DirectX.ID3D11SamplerState* pObject)
        {
            return new D3D11SamplerState(pObject);
        }

        internal static new D3D11SamplerState? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11SamplerState> d3d11SamplerState = default;
            // A failed query means nothing is wrapped and null is returned; on success the
            // ComPtr's reference is released when the using scope ends, after Create has run.
            HResult hr = pUnknown->QueryInterface(
                riid: __uuidof<TerraFX.Interop.DirectX.ID3D11SamplerState>(),
                ppvObject: (void**)d3d11SamplerState.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(d3d11SamplerState.Get())
                : null;
        }

        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11SamplerState* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11SamplerStateProxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11SamplerState> d3d11SamplerState = default;
            HResult hr = pUnknown->QueryInterface(
                riid: __uuidof<TerraFX.Interop.DirectX.ID3D11SamplerState>(),
                ppvObject: (void**)d3d11SamplerState.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, d3d11SamplerState.Get(), proxyOptions)
                : null;
        }

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11SamplerState self;

            /// <summary>
            /// Dispose on this handle releases nothing, so the pointer must not be kept or used
            /// after the using scope ends.
            /// </summary>
            public TerraFX.Interop.DirectX.ID3D11SamplerState* pD3D11SamplerState
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11SamplerState*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11SamplerState self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Holds the wrapper reachable until the scope closes, so the native object is not
                // finalized while the pointer is in use.
                GC.KeepAlive(self);
            }
        }
    }
}
