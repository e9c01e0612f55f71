/*
 * Wraps a native IDWriteFontList and keeps the managed IFontCollection associated with it.
 * Disposing frees that collection and then lets the DirectWrite base release the native list. The
 * finalizer path calls only the base.
 */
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
    internal class DWFontList
        : DWObject
        , IFontList
    {
        internal unsafe DWFontList(IDWriteFontList* pFontList)
            : base((IUnknown*)pFontList)
        {
        }

        private unsafe IDWriteFontList* m_pFontList
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontList*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// The font collection held with this list. It is null until set and freed when disposing.
        /// </summary>
        private IFontCollection? m_fontCollection = null;
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // By-ref so the helper can reset the field after releasing the collection.
                    DisposableUtil.Free(ref this.m_fontCollection);

                    // Keeps this wrapper reachable through the release step.
                    GC.KeepAlive(this);
                }
                finally
                {
                    // Runs even if freeing the collection throws, so the native list is still
                    // released.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // On the finalizer path, managed fields are left alone.
                base.Dispose(disposing: false);
            }
        }
    }
}
