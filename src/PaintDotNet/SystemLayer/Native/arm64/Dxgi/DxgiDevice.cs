/*
 * Wraps a native DXGI device as IDxgiDevice on top of DxgiObject, and holds a cached adapter
 * wrapper. On explicit disposal the wrapper is freed first, then the base releases the native
 * device. The finalizer path skips the managed cache.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiDevice
        : DxgiObject
        , IDxgiDevice
    {
#pragma warning disable IDE0052 // Remove unread private members
        /// <summary>
        /// Cached adapter wrapper. It is freed only when disposing is true.
        /// </summary>
        private IDxgiAdapter? m_adapter;
#pragma warning restore IDE0052 // Remove unread private members

        private IDXGIDevice* m_pDxgiDevice
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIDevice*)GetNativeObjectNoAddRef();
        }

        internal DxgiDevice(
            IDXGIDevice* pDxgiDevice)
            : base(
                (IDXGIObject*)pDxgiDevice)
        {
        }

        private void DisposeNoCheck()
        {
            DisposableUtil.Free(ref m_adapter);

            // Keeps this object alive until cleanup completes, so finalization cannot overlap it.
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeNoCheck();
                }
                finally
                {
                    // This is in finally so the native device is released even if freeing the
                    // adapter throws.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                base.Dispose(disposing: false);
            }
        }
    }
}
