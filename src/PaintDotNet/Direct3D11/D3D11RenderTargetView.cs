/*
 * Wraps a native ID3D11RenderTargetView COM pointer as a managed D3D11DeviceChild, adding only a
 * typed self-handle and static factories. SelfHandle must be acquired in a using block. Its
 * constructor rejects a disposed wrapper, and its Dispose keeps the wrapper alive until the raw
 * pointer is no longer needed. Create and CreateProxy accept a pointer already of this type.
 * TryCreate and TryCreateProxy accept any IUnknown, query it for ID3D11RenderTargetView, and
 * return null when the query fails.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11RenderTargetView>]
    internal unsafe class D3D11RenderTargetView
        : D3D11DeviceChild,
          ID3D11RenderTargetView
    {
        /// <summary>
        /// The typed pointer is upcast for the D3D11DeviceChild base; SelfHandle restores the
        /// render-target-view type with a cast.
        /// </summary>
        public D3D11RenderTargetView(TerraFX.Interop.DirectX.ID3D11RenderTargetView* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
        {
        }

        /// <inheritdoc/>
        protected new readonly ref struct SelfHandle : IDisposable
        {
            private readonly D3D11RenderTargetView self;
            public TerraFX.Interop.DirectX.ID3D11RenderTargetView* pD3D11RenderTargetView
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11RenderTargetView*)self.DangerousGetNativeObjectNoAddRef();
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11RenderTargetView self)
            {
                // This is the only disposal check on the path to the native pointer, so every
                // member going through AcquireSelfHandle depends on it.
                self.VerifyNotDisposed();
                this.self = self;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable up to the end of the using block that owns this
                // handle.
                GC.KeepAlive(self);
            }
        }

        /// <summary>
        /// The new modifier makes calls through D3D11RenderTargetView bind to this handle, which is
        /// typed for ID3D11RenderTargetView.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11RenderTargetView Create(TerraFX.Interop.DirectX.ID3D11RenderTargetView* pObject)
        {
            return new D3D11RenderTargetView(pObject);
        }

        internal static D3D11RenderTargetView? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11RenderTargetView> pObject = default;
            // QueryInterface adds a reference into the ComPtr, and the ComPtr drops that reference
            // when the method returns, after Create has taken the pointer.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11RenderTargetView>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            TerraFX.Interop.DirectX.ID3D11RenderTargetView* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11RenderTargetViewProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11RenderTargetView> pObject = default;
            // Returns null when the object does not implement ID3D11RenderTargetView; otherwise it
            // builds a proxy over innerRef with the given options.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11RenderTargetView>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }
    }
}
