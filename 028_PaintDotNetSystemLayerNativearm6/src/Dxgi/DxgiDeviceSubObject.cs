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
    /// Shared base for keyed mutexes, surfaces and swap chains. The reference is owned by the base
    /// class.
    /// </summary>
    internal unsafe class DxgiDeviceSubObject
        : DxgiObject
        , IDxgiDeviceSubObject
    {
        /// <summary>
        /// Borrowed pointer: no reference is added here.
        /// </summary>
        private IDXGIDeviceSubObject* m_pDxgiDeviceSubObject
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIDeviceSubObject*)GetNativeObjectNoAddRef();
        }

        internal DxgiDeviceSubObject(
            IDXGIDeviceSubObject* pDxgiDeviceSubObject)
            : base(
                (IDXGIObject*)pDxgiDeviceSubObject)
        {
        }

        /// <summary>
        /// The device is asked for as IUnknown; callers query the result for the device interface
        /// they need.
        /// </summary>
        public IObjectRef GetDevice()
        {
            VerifyNotDisposed();
            IUnknown* pDevice = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pDxgiDeviceSubObject->GetDevice(global::TerraFX.Interop.Windows.Windows.__uuidof<IUnknown>(), (void**)&pDevice),
                    null,
                    pDevice);
                return new ComObjectRef(pDevice);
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
    }
}
