/*
 * Wraps a native device context as a render target and holds a managed device wrapper. That
 * wrapper is freed only on explicit disposal; the render target base is disposed afterwards in
 * every case.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceContext
        : D2DRenderTarget,
          IDeviceContext
    {
        private unsafe ID2D1DeviceContext* m_pDeviceContext => (ID2D1DeviceContext*)this.GetNativeObjectNoAddRef();

        /// <summary>
        /// Managed device wrapper held by this context, released in DisposeManaged.
        /// </summary>
        private IDevice m_device;

        internal unsafe D2DDeviceContext(ID2D1DeviceContext* pDeviceContext)
            : base((ID2D1RenderTarget*)pDeviceContext)
        {
        }

        private void DisposeManaged()
        {
            DisposableUtil.Free(ref m_device);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The finally block makes render target disposal run even if freeing the device wrapper
        /// throws. The finalizer path skips the managed wrapper.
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
