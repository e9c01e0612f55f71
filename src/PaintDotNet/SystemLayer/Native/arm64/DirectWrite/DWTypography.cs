/*
 * Wraps a native DirectWrite typography object as ITypography. The pointer goes to DWObject as
 * IUnknown, and the typed getter only casts it back, with no AddRef of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWTypography
        : DWObject
        , ITypography
    {
        private IDWriteTypography* m_pTypography
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteTypography*)GetNativeObjectNoAddRef();
        }

        internal DWTypography(
            IDWriteTypography* pTypography)
            : base(
                (IUnknown*)pTypography)
        {
        }
    }
}
