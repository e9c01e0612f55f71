/*
 * Wraps a native ID3D11RasterizerState COM pointer as a managed D3D11DeviceChild with no
 * rasterizer-specific members beyond its typed handle and factories. Members of derived code reach
 * the native object through SelfHandle, which verifies the wrapper is not disposed and keeps it
 * reachable until the using block ends. The static factories either wrap a typed pointer directly
 * or query an IUnknown first. The query-based factories produce null rather than throwing when the
 * interface is missing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct3D11
{
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11RasterizerState>]
    internal unsafe class D3D11RasterizerState : D3D11DeviceChild, ID3D11RasterizerState
    {
        /// <summary>
        /// The pointer is stored through the ID3D11DeviceChild base; SelfHandle later reinterprets
        /// it as ID3D11RasterizerState.
        /// </summary>
        public D3D11RasterizerState(TerraFX.Interop.DirectX.ID3D11RasterizerState* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
        {
        }

        /// <inheritdoc/>
        protected new readonly ref struct SelfHandle : IDisposable
        {
            private readonly D3D11RasterizerState self;
            public TerraFX.Interop.DirectX.ID3D11RasterizerState* pD3D11RasterizerState
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11RasterizerState*)self.DangerousGetNativeObjectNoAddRef();
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11RasterizerState self)
            {
                // A disposal check happens once per handle, so one using block can make several
                // native calls after a single check.
                self.VerifyNotDisposed();
                this.self = self;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // GC.KeepAlive prevents the garbage collector from treating the wrapper as dead
                // while the raw pointer taken from it is still in use.
                GC.KeepAlive(self);
            }
        }

        /// <summary>
        /// Hides the base AcquireSelfHandle so the returned handle exposes pD3D11RasterizerState
        /// instead of the base pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11RasterizerState Create(TerraFX.Interop.DirectX.ID3D11RasterizerState* pObject)
        {
            return new D3D11RasterizerState(pObject);
        }

        internal static D3D11RasterizerState? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11RasterizerState> pObject = default;
            // If QueryInterface succeeds, the ComPtr holds one added reference that it releases on
            // return, after Create has taken the raw pointer.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11RasterizerState>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            TerraFX.Interop.DirectX.ID3D11RasterizerState* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11RasterizerStateProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11RasterizerState> pObject = default;
            // Same as TryCreate, except that success builds a proxy over innerRef using
            // proxyOptions.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11RasterizerState>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }
    }
}
