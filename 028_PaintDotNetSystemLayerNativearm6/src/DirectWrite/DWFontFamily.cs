using System;
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    /// <summary>
    /// Wraps a native font family. It passes the pointer up as a font list, so the base class owns
    /// the single native reference.
    /// </summary>
    internal unsafe class DWFontFamily
        : DWFontList
        , IFontFamily
    {
        /// <summary>
        /// Cached family-name wrapper. It is released when this object is disposed.
        /// </summary>
        private ILocalizedStrings? m_familyNames;

        /// <summary>
        /// Reads the native pointer without adding a reference, so callers must not release it.
        /// </summary>
        private IDWriteFontFamily* m_pFontFamily
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontFamily*)GetNativeObjectNoAddRef();
        }

        internal DWFontFamily(
            IDWriteFontFamily* pFontFamily)
            : base(
                (IDWriteFontList*)pFontFamily)
        {
        }

        /// <summary>
        /// Made on first use and kept; this family frees it on Dispose.
        /// </summary>
        public ILocalizedStrings FamilyNames
        {
            get
            {
                VerifyNotDisposed();
                if (m_familyNames is null)
                {
                    IDWriteLocalizedStrings* pNames = null;
                    try
                    {
                        NativeUtilities.ThrowOnErrorOrNull(m_pFontFamily->GetFamilyNames(&pNames), null, pNames);
                        m_familyNames = new DWLocalizedStrings(pNames);
                    }
                    finally
                    {
                        if (pNames != null)
                        {
                            pNames->Release();
                        }
                    }
                }

                GC.KeepAlive(this);
                return m_familyNames;
            }
        }

        /// <summary>
        /// FontWeight, FontStretch and FontStyle have the values of the native enumerations.
        /// </summary>
        public IFont GetFirstMatchingFont(FontWeight weight, FontStretch stretch, FontStyle style)
        {
            VerifyNotDisposed();
            IDWriteFont* pFont = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pFontFamily->GetFirstMatchingFont((DWRITE_FONT_WEIGHT)weight, (DWRITE_FONT_STRETCH)stretch, (DWRITE_FONT_STYLE)style, &pFont),
                    null,
                    pFont);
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

        public IFontList GetMatchingFonts(FontWeight weight, FontStretch stretch, FontStyle style)
        {
            VerifyNotDisposed();
            IDWriteFontList* pFontList = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pFontFamily->GetMatchingFonts((DWRITE_FONT_WEIGHT)weight, (DWRITE_FONT_STRETCH)stretch, (DWRITE_FONT_STYLE)style, &pFontList),
                    null,
                    pFontList);
                return new DWFontList(pFontList);
            }
            finally
            {
                if (pFontList != null)
                {
                    pFontList->Release();
                }

                GC.KeepAlive(this);
            }
        }

        private void DisposeNoCheck()
        {
            // Frees the cached wrapper before the base releases the native object it came from.
            DisposableUtil.Free(ref m_familyNames);

            // Keeps this object reachable until the managed cleanup has finished.
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block ensures the base still releases the native object if freeing
                // the cache throws.
                try
                {
                    DisposeNoCheck();
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // On the finalizer path, cached wrappers are left alone because they may already
                // be finalized. Only the base runs.
                base.Dispose(disposing: false);
            }
        }
    }
}
