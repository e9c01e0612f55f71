/*
 * Wraps a native Direct3D 11 device-child COM pointer in a managed reference, either directly or
 * as a proxy around another object reference. The Try factories query an IUnknown for the
 * device-child interface and return null if that fails; otherwise they pass the pointer to Create
 * or CreateProxy. Derived code uses AcquireSelfHandle in a using block to reach the raw pointer
 * after a disposed check.
 */
using System.Runtime.CompilerServices;
using System;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using NativeID3D11DeviceChild = TerraFX.Interop.DirectX.ID3D11DeviceChild;

namespace PaintDotNet.Direct3D11
{
    [ComObjectRefImplAttribute<NativeID3D11DeviceChild>]
    internal class D3D11DeviceChild
        : ComObjectRef,
          ID3D11DeviceChild,
          ComponentModel.IObjectRef,
          IDisposable,
          IIsDisposed,
          IInternalImpl
    {
        public unsafe D3D11DeviceChild(NativeID3D11DeviceChild* pObject)
            : base((IUnknown*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal unsafe static D3D11DeviceChild Create(NativeID3D11DeviceChild* pObject)
        {
            return new(pObject);
        }

        /// <summary>
        /// If QueryInterface fails, nothing is wrapped. On both paths, disposing the ComPtr
        /// releases the reference the query added.
        /// </summary>
        internal unsafe static D3D11DeviceChild? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<NativeID3D11DeviceChild> pObject = default;

            if (pUnknown->QueryInterface(__uuidof<NativeID3D11DeviceChild>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
            {
                return Create(pObject.Get());
            }
            else
            {
                return null;
            }
        }

        internal unsafe static ComponentModel.IObjectRefProxy CreateProxy(
            ComponentModel.IObjectRef innerRef,
            NativeID3D11DeviceChild* pObject,
            ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D3D11DeviceChildProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Follows the same query-then-wrap path as TryCreate, but wraps the result in a proxy
        /// bound to innerRef and proxyOptions.
        /// </summary>
        internal unsafe static ComponentModel.IObjectRefProxy? TryCreateProxy(
            ComponentModel.IObjectRef innerRef,
            IUnknown* pUnknown,
            ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<NativeID3D11DeviceChild> pObject = default;

            if (pUnknown->QueryInterface(__uuidof<NativeID3D11DeviceChild>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
            {
                return CreateProxy(innerRef, pObject.Get(), proxyOptions);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// As a ref struct, the handle cannot live on the heap, so it is confined to the calling
        /// method's scope.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11DeviceChild self;

            public unsafe NativeID3D11DeviceChild* pD3D11DeviceChild
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (NativeID3D11DeviceChild*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11DeviceChild self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable up to this point, so it is not collected while its
                // borrowed native pointer is still in use.
                GC.KeepAlive(self);
            }
        }
    }
}
