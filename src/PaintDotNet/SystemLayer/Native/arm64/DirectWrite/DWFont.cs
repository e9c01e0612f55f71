using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.DirectWrite;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using DW = PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    /// <summary>
    /// Wraps a native IDWriteFont as an IFont and holds two managed objects with it: face names and
    /// the font family. Dispose frees the face names first, then the family, and then lets the base
    /// release the native font. The finalizer path skips both fields.
    /// </summary>
    internal class DWFont
        : DWObject
        , IFont
    {
        internal unsafe DWFont(IDWriteFont* pFont)
            : base((IUnknown*)pFont)
        {
        }

        private unsafe IDWriteFont* m_pFont
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFont*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// Face names and font family are each null until assigned and freed only on Dispose.
        /// </summary>
        private ILocalizedStrings? m_faceNames = null;
        private IFontFamily? m_fontFamily = null;
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // If this call throws, the family free below is skipped, but the finally block
                    // still releases the native font.
                    DisposableUtil.Free(ref this.m_faceNames);
                    DisposableUtil.Free(ref this.m_fontFamily);

                    // Keeps this wrapper reachable until both managed fields have been handled.
                    GC.KeepAlive(this);
                }
                finally
                {
                    // In finally so the native reference is released regardless of how the frees
                    // above end.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // Finalizer path: the managed fields may already be finalized and are not touched.
                base.Dispose(disposing: false);
            }
        }
    }
}
