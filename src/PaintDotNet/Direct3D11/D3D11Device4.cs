/*
 * Wraps a native ID3D11Device4 pointer and adds registration for the device-removed event on top
 * of the ID3D11Device3 wrapper. RegisterDeviceRemovedEvent passes a wait handle to the device and
 * returns a cookie, which UnregisterDeviceRemovedEvent later takes on the same device. Both calls
 * acquire a SelfHandle first; it verifies that the wrapper is not disposed and keeps it alive
 * through the native call. The factories query an IUnknown and return null when ID3D11Device4 is
 * absent.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using NativeID3D11Device4 = TerraFX.Interop.DirectX.ID3D11Device4;
using NativeID3D11Device3 = TerraFX.Interop.DirectX.ID3D11Device3;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// Managed wrapper over ID3D11Device4: it adds the device-removed event registration.
    /// </summary>
    [ComObjectRefImpl<NativeID3D11Device4>]
    internal unsafe class D3D11Device4
        : D3D11Device3,
          ID3D11Device4
    {
        /// <summary>
        /// The cast is valid because ID3D11Device4 extends ID3D11Device3 and its vtable starts with
        /// that interface's entries.
        /// </summary>
        public D3D11Device4(NativeID3D11Device4* pObject)
            : base((NativeID3D11Device3*)pObject)
        {
        }

        /// <summary>
        /// Hides the base method so members of this class get a handle whose pointer is typed as
        /// ID3D11Device4, which the event methods need.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        internal static D3D11Device4 Create(NativeID3D11Device4* pObject) => new(pObject);

        /// <summary>
        /// Returns null when the object does not implement ID3D11Device4, instead of throwing.
        /// </summary>
        internal static new D3D11Device4? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<NativeID3D11Device4> pObject = default;
            // The ComPtr owns the reference from a successful query and releases it on return,
            // whichever branch runs.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device4>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, NativeID3D11Device4* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new D3D11Device4Proxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<NativeID3D11Device4> pObject = default;
            // Returns a D3D11Device4Proxy around innerRef when the query succeeds, and null
            // otherwise.
            return pUnknown->QueryInterface(__uuidof<NativeID3D11Device4>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// The event is signalled when the device is removed; the cookie that is returned
        /// unregisters it. The handle is kept from being released during the call.
        /// </summary>
        public uint RegisterDeviceRemovedEvent(SafeHandle handle)
        {
            // DangerousAddRef sets this flag only when it has actually taken the reference, so the
            // finally block releases exactly what was added.
            bool addedRef = false;
            try
            {
                // Holds the SafeHandle open during the call; without it, another thread could
                // close the handle and the device would receive a closed or reused handle value.
                handle.DangerousAddRef(ref addedRef);
                // The device writes the cookie into this local, and the method returns it only
                // after ThrowOnError has accepted the HRESULT.
                uint cookie;
                using SelfHandle self = AcquireSelfHandle();
                self.pD3D11Device4->RegisterDeviceRemovedEvent((HANDLE)handle.DangerousGetHandle(), &cookie).ThrowOnError();
                return cookie;
            }
            finally
            {
                // Runs even when AcquireSelfHandle fails for a disposed device or the registration
                // fails, so the SafeHandle's count is never left raised. The self handle has
                // already been disposed at the end of the try block.
                if (addedRef)
                {
                    handle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Takes the cookie returned by RegisterDeviceRemovedEvent. The native call returns no
        /// status, so nothing is checked after it.
        /// </summary>
        public void UnregisterDeviceRemovedEvent(uint cookie)
        {
            using SelfHandle self = AcquireSelfHandle();
            self.pD3D11Device4->UnregisterDeviceRemoved(cookie);
        }

        /// <summary>
        /// Same lifetime rules as the base handle; only the pointer type differs.
        /// </summary>
        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D3D11Device4 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11Device4 self)
            {
                // No handle is built for a disposed wrapper, so both event methods fail before
                // touching the native pointer.
                self.VerifyNotDisposed();
                this.self = self;
            }

            public NativeID3D11Device4* pD3D11Device4
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (NativeID3D11Device4*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the handle is disposed, covering the native
                // call made through the raw pointer.
                GC.KeepAlive(self);
            }
        }
    }
}
