/*
 * Wraps a native ID3D11Multithread COM pointer and exposes its protection flag and its Enter and
 * Leave lock calls. Unlike the device-child wrappers, it derives directly from ComObjectRef. Every
 * member acquires a SelfHandle first, which checks the wrapper is not disposed and keeps it alive
 * until the native call returns. Static factories build a wrapper or a proxy from a typed pointer,
 * or query an IUnknown and return null if the interface is not supported.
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
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11Multithread>]
    internal unsafe class D3D11Multithread
        : ComObjectRef, ID3D11Multithread
    {
        /// <summary>
        /// The pointer is upcast to IUnknown because the base class stores it that way; SelfHandle
        /// casts it back to ID3D11Multithread.
        /// </summary>
        public D3D11Multithread(TerraFX.Interop.DirectX.ID3D11Multithread* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <inheritdoc/>
        protected new readonly ref struct SelfHandle : IDisposable
        {
            private readonly D3D11Multithread self;
            public TerraFX.Interop.DirectX.ID3D11Multithread* pD3D11Multithread
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11Multithread*)self.DangerousGetNativeObjectNoAddRef();
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Multithread self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the handle is disposed, so it cannot be
                // collected between reading the raw pointer and finishing the native call.
                GC.KeepAlive(self);
            }
        }

        /// <inheritdoc cref="ID3D11Multithread.GetMultithreadProtected" />
        public bool IsMultithreadProtected
        {
            get
            {
                using var _self = AcquireSelfHandle();
                // The native call returns a BOOL, which is converted here to bool, so any nonzero
                // result reads as true.
                return _self.pD3D11Multithread->GetMultithreadProtected();
            }
            set
            {
                using var _self = AcquireSelfHandle();
                _self.pD3D11Multithread->SetMultithreadProtected(value);
            }
        }

        /// <summary>
        /// Hides the base AcquireSelfHandle so members of this class get the handle with the
        /// ID3D11Multithread-typed pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        /// <inheritdoc cref="ID3D11Multithread.Enter" />
        public void Enter()
        {
            using var _self = AcquireSelfHandle();
            // This wrapper keeps no count of Enter calls, so pairing each Enter with a Leave, for
            // example in a try/finally, is left to the caller.
            _self.pD3D11Multithread->Enter();
        }

        /// <inheritdoc cref="ID3D11Multithread.Leave" />
        public void Leave()
        {
            using var _self = AcquireSelfHandle();
            _self.pD3D11Multithread->Leave();
        }

        internal static D3D11Multithread Create(TerraFX.Interop.DirectX.ID3D11Multithread* pObject)
        {
            return new D3D11Multithread(pObject);
        }

        internal static D3D11Multithread? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Multithread> pObject = default;
            // A failed QueryInterface, for an object that does not implement ID3D11Multithread,
            // yields null. On success the ComPtr releases its own reference when the method
            // returns.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Multithread>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            TerraFX.Interop.DirectX.ID3D11Multithread* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11MultithreadProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Multithread> pObject = default;
            // Mirrors TryCreate, but wraps the queried pointer in a proxy around innerRef with the
            // given options.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Multithread>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }
    }
}
