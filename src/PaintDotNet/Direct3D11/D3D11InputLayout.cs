/*
 * Wraps a native ID3D11InputLayout COM pointer in a managed D3D11DeviceChild and offers static
 * factories for plain wrappers and proxies. The nested SelfHandle lends a typed native pointer for
 * the length of a using block. Creating the handle checks the wrapper is not disposed, and
 * disposing it keeps the wrapper reachable so the garbage collector cannot reclaim it while the
 * raw pointer is in use. TryCreate and TryCreateProxy query an arbitrary IUnknown for the
 * interface and return null when the query fails.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11InputLayout>]
    internal unsafe class D3D11InputLayout : D3D11DeviceChild, ID3D11InputLayout
    {
        /// <summary>
        /// The pointer is upcast to ID3D11DeviceChild for the base class; SelfHandle recovers the
        /// typed pointer by casting back.
        /// </summary>
        public D3D11InputLayout(TerraFX.Interop.DirectX.ID3D11InputLayout* pObject)
            : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
        {
        }

        /// <inheritdoc/>
        protected new readonly ref struct SelfHandle : IDisposable
        {
            private readonly D3D11InputLayout self;
            public TerraFX.Interop.DirectX.ID3D11InputLayout* pD3D11InputLayout
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11InputLayout*)self.DangerousGetNativeObjectNoAddRef();
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11InputLayout self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }

        /// <summary>
        /// Declared new to hide the base version, so calls made through this type get the handle
        /// carrying the ID3D11InputLayout-typed pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11InputLayout Create(TerraFX.Interop.DirectX.ID3D11InputLayout* pObject)
        {
            return new D3D11InputLayout(pObject);
        }

        internal static D3D11InputLayout? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11InputLayout> pObject = default;
            // QueryInterface writes an added reference into the ComPtr. The ComPtr releases that
            // reference when the method returns, which is after Create has received the raw
            // pointer.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11InputLayout>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            TerraFX.Interop.DirectX.ID3D11InputLayout* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11InputLayoutProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11InputLayout> pObject = default;
            // Same query pattern as TryCreate, but a successful query builds a proxy around
            // innerRef instead of a plain wrapper.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11InputLayout>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }
    }
}
