using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.DirectWrite;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using DW = PaintDotNet.DirectWrite;
using IFont = PaintDotNet.DirectWrite.IFont;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    /// <summary>
    /// Wraps a native DirectWrite font collection.
    /// </summary>
    internal class DWFontCollection
        : DWObject
        , IFontCollection
    {
        /// <summary>
        /// The base wrapper holds the pointer as a plain IUnknown.
        /// </summary>
        internal unsafe DWFontCollection(IDWriteFontCollection* pFontCollection)
            : base((IUnknown*)pFontCollection)
        {
        }

        /// <summary>
        /// Reads the held pointer without adding a reference; it is valid only while this wrapper
        /// lives.
        /// </summary>
        private unsafe IDWriteFontCollection* m_pFontCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontCollection*)GetNativeObjectNoAddRef();
        }

        public unsafe int FontFamilyCount
        {
            get
            {
                VerifyNotDisposed();
                int count = (int)m_pFontCollection->GetFontFamilyCount();
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// The index of the family of that name, or -1 when the collection has none.
        /// </summary>
        public unsafe int IndexOfFamilyName(string familyName)
        {
            ArgumentNullException.ThrowIfNull(familyName);
            VerifyNotDisposed();
            uint index;
            BOOL exists;
            fixed (char* pFamilyName = familyName)
            {
                NativeUtilities.ThrowOnError(m_pFontCollection->FindFamilyName(pFamilyName, &index, &exists));
            }

            GC.KeepAlive(this);
            return exists ? (int)index : -1;
        }

        public unsafe IFontFamily GetFontFamily(int index)
        {
            VerifyNotDisposed();
            IDWriteFontFamily* pFontFamily = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(m_pFontCollection->GetFontFamily((uint)index, &pFontFamily), null, pFontFamily);
                return new DWFontFamily(pFontFamily);
            }
            finally
            {
                if (pFontFamily != null)
                {
                    pFontFamily->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe IFont GetFontFromFontFace(IFontFace fontFace)
        {
            VerifyNotDisposed();
            IDWriteFontFace* pFontFace = null;
            IDWriteFont* pFont = null;
            try
            {
                NativeUtilities.ThrowOnError(fontFace.GetIUnknown<IDWriteFontFace>(&pFontFace));
                NativeUtilities.ThrowOnErrorOrNull(m_pFontCollection->GetFontFromFontFace(pFontFace, &pFont), null, pFont);
                return new DWFont(pFont);
            }
            finally
            {
                if (pFont != null)
                {
                    pFont->Release();
                }

                if (pFontFace != null)
                {
                    pFontFace->Release();
                }

                GC.KeepAlive(this);
            }
        }
    }
}
