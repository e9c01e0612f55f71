/*
 * Wraps the second extended device interface and holds a managed DXGI device wrapper. That wrapper
 * is freed only on explicit disposal, before the device base disposes.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDevice2
        : D2DDevice1,
          IDevice2
    {
        private unsafe ID2D1Device2* m_pDevice2 => (ID2D1Device2*)this.GetNativeObjectNoAddRef();

        /// <summary>
        /// Managed DXGI device held by this wrapper, released in DisposeManaged.
        /// </summary>
        private IDxgiDevice m_dxgiDevice;

        internal unsafe D2DDevice2(ID2D1Device2* pDevice2)
            : base((ID2D1Device1*)pDevice2)
        {
        }

        private void DisposeManaged()
        {
            DisposableUtil.Free(ref m_dxgiDevice);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// On the finalizer path the DXGI device wrapper is not touched. Only base disposal runs
        /// there.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

    }
}
