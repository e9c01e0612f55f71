using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.DirectWrite;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using DW = PaintDotNet.DirectWrite;
using IFont = PaintDotNet.DirectWrite.IFont;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    /// <summary>
    /// Wraps a native DirectWrite font list and owns the managed wrapper of its font collection.
    /// </summary>
    internal class DWFontList
        : DWObject
        , IFontList
    {
        internal unsafe DWFontList(IDWriteFontList* pFontList)
            : base((IUnknown*)pFontList)
        {
        }

        /// <summary>
        /// Reads the held pointer without adding a reference; it is valid only while this wrapper
        /// lives.
        /// </summary>
        private unsafe IDWriteFontList* m_pFontList
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontList*)GetNativeObjectNoAddRef();
        }
        private IFontCollection? m_fontCollection = null;

        /// <summary>
        /// Made on first use and kept: this list owns the collection wrapper and frees it on
        /// Dispose.
        /// </summary>
        public unsafe IFontCollection FontCollection
        {
            get
            {
                VerifyNotDisposed();
                if (m_fontCollection is null)
                {
                    IDWriteFontCollection* pFontCollection = null;
                    try
                    {
                        NativeUtilities.ThrowOnErrorOrNull(m_pFontList->GetFontCollection(&pFontCollection), null, pFontCollection);
                        m_fontCollection = new DWFontCollection(pFontCollection);
                    }
                    finally
                    {
                        if (pFontCollection != null)
                        {
                            pFontCollection->Release();
                        }
                    }
                }

                GC.KeepAlive(this);
                return m_fontCollection;
            }
        }

        public unsafe int FontCount
        {
            get
            {
                VerifyNotDisposed();
                int count = (int)m_pFontList->GetFontCount();
                GC.KeepAlive(this);
                return count;
            }
        }

        public unsafe IFont GetFont(int index)
        {
            VerifyNotDisposed();
            IDWriteFont* pFont = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(m_pFontList->GetFont((uint)index, &pFont), null, pFont);
                // The wrapper takes a reference of its own; the one handed out here is released below.
                return new DWFont(pFont);
            }
            finally
            {
                if (pFont != null)
                {
                    pFont->Release();
                }

                GC.KeepAlive(this);
            }
        }
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The collection is released only on explicit dispose, never from the finalizer path.
            if (disposing)
            {
                try
                {
                    // Frees the collection wrapper and clears the field, so a second Dispose does
                    // nothing more.
                    DisposableUtil.Free(ref this.m_fontCollection);

                    // Keeps this wrapper alive until the managed cleanup has finished.
                    GC.KeepAlive(this);
                }
                finally
                {
                    // Runs even if freeing the collection throws, so the native list is always
                    // released.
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
