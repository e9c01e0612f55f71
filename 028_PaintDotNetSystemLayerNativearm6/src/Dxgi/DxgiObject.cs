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
    /// Root of the DXGI wrapper chain. Each derived interface passes its pointer up here, so one
    /// reference is held.
    /// </summary>
    internal unsafe class DxgiObject
        : ComObjectRef
        , IDxgiObject
    {
        /// <summary>
        /// Borrowed pointer: no reference is added here.
        /// </summary>
        private IDXGIObject* m_pDxgiObject
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIObject*)GetNativeObjectNoAddRef();
        }

        internal DxgiObject(
            IDXGIObject* pDxgiObject)
            : base(
                (IUnknown*)pDxgiObject)
        {
        }

        /// <summary>
        /// The parent is asked for as IUnknown, so any parent can be wrapped; the wrapper takes a
        /// reference of its own and the one handed out here is released.
        /// </summary>
        public IObjectRef GetParent()
        {
            VerifyNotDisposed();
            IUnknown* pParent = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pDxgiObject->GetParent(global::TerraFX.Interop.Windows.Windows.__uuidof<IUnknown>(), (void**)&pParent),
                    null,
                    pParent);
                return new ComObjectRef(pParent);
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
    }
}
