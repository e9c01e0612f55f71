/*
 * Wraps a native DirectWrite localized-strings object as ILocalizedStrings. The pointer is stored
 * by DWObject as IUnknown, and the inlined getter casts it back without touching its reference
 * count itself.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWLocalizedStrings
        : DWObject
        , ILocalizedStrings
    {
        private IDWriteLocalizedStrings* m_pLocalizedStrings
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteLocalizedStrings*)GetNativeObjectNoAddRef();
        }

        internal DWLocalizedStrings(
            IDWriteLocalizedStrings* pLocalizedStrings)
            : base(
                (IUnknown*)pLocalizedStrings)
        {
        }
    }
}
