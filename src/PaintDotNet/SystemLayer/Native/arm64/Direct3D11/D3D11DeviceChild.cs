/*
 * Wraps a native ID3D11DeviceChild and keeps the managed IDevice3D it belongs to. Dispose frees
 * that device reference before the base releases the native child. Derived wrappers such as the
 * device context inherit this order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.Direct3D11;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using D3D11 = PaintDotNet.Direct3D11;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct3D11
{
    internal class D3D11DeviceChild
        : D3D11Object
        , IDevice3DChild
    {
        internal unsafe D3D11DeviceChild(ID3D11DeviceChild* pD3D11DeviceChild)
            : base((IUnknown*)pD3D11DeviceChild)
        {
        }

        private unsafe ID3D11DeviceChild* m_pD3D11DeviceChild
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID3D11DeviceChild*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// The owning device wrapper held by this child. It is null until set and freed only when
        /// disposing is true.
        /// </summary>
        private IDevice3D? m_device = null;
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // By-ref so the helper can clear the field as well as release it.
                    DisposableUtil.Free(ref this.m_device);

                    // Keeps this wrapper reachable through the release of the device reference.
                    GC.KeepAlive(this);
                }
                finally
                {
                    // Runs even if freeing the device throws, so the child's own native reference
                    // still goes to the base.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // Finalizer path: the device wrapper is not touched.
                base.Dispose(disposing: false);
            }
        }
    }
}
