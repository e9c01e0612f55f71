/*
 * Wraps a native ID3D11PixelShader COM pointer as a managed D3D11DeviceChild; it adds no shader
 * members of its own beyond the typed handle and factories. SelfHandle lends the pointer cast back
 * to ID3D11PixelShader inside a using block. It checks disposal on creation and keeps the wrapper
 * alive until disposed. Create and CreateProxy wrap a pointer already of the right type, while
 * TryCreate and TryCreateProxy first query an IUnknown and return null when the shader interface
 * is not available.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11PixelShader>]
    internal unsafe class D3D11PixelShader : D3D11DeviceChild, ID3D11PixelShader
    {
        /// <summary>
        /// The base class takes the pointer as ID3D11DeviceChild, so the typed interface is only
        /// visible again through SelfHandle's cast.
        /// </summary>
        public D3D11PixelShader(TerraFX.Interop.DirectX.ID3D11PixelShader* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
        {
        }

        /// <inheritdoc/>
        protected new readonly ref struct SelfHandle : IDisposable
        {
            private readonly D3D11PixelShader self;
            public TerraFX.Interop.DirectX.ID3D11PixelShader* pD3D11PixelShader
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11PixelShader*)self.DangerousGetNativeObjectNoAddRef();
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11PixelShader self)
            {
                // Checking disposal here means any member that acquires a handle fails before
                // touching the native pointer of a disposed wrapper.
                self.VerifyNotDisposed();
                this.self = self;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // GC.KeepAlive extends the wrapper's lifetime to this point, covering the whole
                // using block in which the raw pointer is used.
                GC.KeepAlive(self);
            }
        }

        /// <summary>
        /// The new modifier hides the base handle type; callers holding this object as its base
        /// type still get the base handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11PixelShader Create(TerraFX.Interop.DirectX.ID3D11PixelShader* pObject)
        {
            return new D3D11PixelShader(pObject);
        }

        internal static D3D11PixelShader? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11PixelShader> pObject = default;
            // The ComPtr holds the reference added by QueryInterface only until the method
            // returns; Create receives the raw pointer before that release.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11PixelShader>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            TerraFX.Interop.DirectX.ID3D11PixelShader* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11PixelShaderProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11PixelShader> pObject = default;
            // Returns null, not an exception, when the query fails, so callers can test whether an
            // object supports ID3D11PixelShader.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11PixelShader>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }
    }
}
