using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    /// <summary>
    /// Wraps a keyed mutex as a device sub-object. The base class releases it.
    /// </summary>
    internal unsafe class DxgiKeyedMutex
        : DxgiDeviceSubObject
        , IDxgiKeyedMutex
    {
        /// <summary>
        /// Borrowed pointer: no reference is added here.
        /// </summary>
        private IDXGIKeyedMutex* m_pDxgiKeyedMutex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIKeyedMutex*)GetNativeObjectNoAddRef();
        }

        internal DxgiKeyedMutex(
            IDXGIKeyedMutex* pDxgiKeyedMutex)
            : base(
                (IDXGIDeviceSubObject*)pDxgiKeyedMutex)
        {
        }

        /// <summary>
        /// True once the mutex is held for the key; false when the time runs out first
        /// (WAIT_TIMEOUT). An abandoned mutex (WAIT_ABANDONED) is held all the same.
        /// </summary>
        public bool AcquireSync(long key, int milliseconds)
        {
            VerifyNotDisposed();
            int hr = m_pDxgiKeyedMutex->AcquireSync((ulong)key, (uint)milliseconds);
            GC.KeepAlive(this);
            if (hr == WAIT_TIMEOUT)
            {
                return false;
            }

            NativeUtilities.ThrowOnError(hr);
            return true;
        }

        public void ReleaseSync(long key)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pDxgiKeyedMutex->ReleaseSync((ulong)key));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The device wrapped as the managed interface asked for; the factory map picks the
        /// wrapper, and an interface it does not know throws.
        /// </summary>
        public IObjectRef GetDevice(Type interfaceType)
        {
            VerifyNotDisposed();
            IUnknown* pDevice = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pDxgiKeyedMutex->GetDevice(global::TerraFX.Interop.Windows.Windows.__uuidof<IUnknown>(), (void**)&pDevice),
                    null,
                    pDevice);
                return ComObjectRef.TryCreateWrapper2(pDevice, interfaceType)
                    ?? throw new InvalidCastException(interfaceType.FullName);
            }
            finally
            {
                if (pDevice != null)
                {
                    pDevice->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public IObjectRef GetParent(Type interfaceType)
        {
            VerifyNotDisposed();
            IUnknown* pParent = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pDxgiKeyedMutex->GetParent(global::TerraFX.Interop.Windows.Windows.__uuidof<IUnknown>(), (void**)&pParent),
                    null,
                    pParent);
                return ComObjectRef.TryCreateWrapper2(pParent, interfaceType)
                    ?? throw new InvalidCastException(interfaceType.FullName);
            }
            finally
            {
                if (pParent != null)
                {
                    pParent->Release();
                }

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The wait status of AcquireSync when the time ran out (winerror.h).
        /// </summary>
        private const int WAIT_TIMEOUT = 0x00000102;
    }
}
