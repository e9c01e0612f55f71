/*
 * Wraps a native DirectWrite GDI-interop object as IGdiInterop. It hands the pointer to DWObject
 * as IUnknown, and the typed getter only casts the stored pointer back, adding no AddRef of its
 * own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWGdiInterop
        : DWObject
        , IGdiInterop
    {
        private IDWriteGdiInterop* m_pGdiInterop
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteGdiInterop*)GetNativeObjectNoAddRef();
        }

        internal DWGdiInterop(
            IDWriteGdiInterop* pGdiInterop)
            : base(
                (IUnknown*)pGdiInterop)
        {
        }
    }
}
