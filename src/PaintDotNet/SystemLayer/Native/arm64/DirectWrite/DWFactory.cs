using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.DirectWrite;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using DW = PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    /// <summary>
    /// Wraps a native IDWriteFactory as an IDirectWriteFactory and keeps a managed IGdiInterop
    /// alongside it. Disposing frees that interop object before the DirectWrite base releases the
    /// factory. With disposing false, only the base runs.
    /// </summary>
    internal class DWFactory
        : DWObject
        , IDirectWriteFactory
    {
        internal unsafe DWFactory(IDWriteFactory* pFactory)
            : base((IUnknown*)pFactory)
        {
        }

        private unsafe IDWriteFactory* m_pFactory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFactory*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// The GDI interop wrapper tied to this factory. It is null until set and released during
        /// disposal.
        /// </summary>
        private IGdiInterop? m_gdiInterop = null;
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The field is passed by ref, so the helper can clear it, which leaves nothing
                    // for a second Dispose.
                    DisposableUtil.Free(ref this.m_gdiInterop);

                    // Keeps the factory wrapper reachable through this release.
                    GC.KeepAlive(this);
                }
                finally
                {
                    // Runs even if freeing the interop object throws, so the native factory is
                    // still released.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // Finalizer path: managed fields are skipped.
                base.Dispose(disposing: false);
            }
        }
    }
}
