/*
 * Wraps a native IDWriteFontCollection as an IFontCollection. The DirectWrite base stores the
 * pointer as IUnknown.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.DirectWrite;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using DW = PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal class DWFontCollection
        : DWObject
        , IFontCollection
    {
        internal unsafe DWFontCollection(IDWriteFontCollection* pFontCollection)
            : base((IUnknown*)pFontCollection)
        {
        }

        /// <summary>
        /// Casts the base's pointer back to the font collection interface the constructor accepted.
        /// </summary>
        private unsafe IDWriteFontCollection* m_pFontCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontCollection*)GetNativeObjectNoAddRef();
        }
    }
}
