/*
 * Wraps a native DirectWrite rendering-params object as ITextRenderingParams. DWObject stores the
 * pointer as IUnknown, and the inlined getter reinterprets it as IDWriteRenderingParams when
 * needed.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWTextRenderingParams
        : DWObject
        , ITextRenderingParams
    {
        private IDWriteRenderingParams* m_pTextRenderingParams
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteRenderingParams*)GetNativeObjectNoAddRef();
        }

        internal DWTextRenderingParams(
            IDWriteRenderingParams* pRenderingParams)
            : base(
                (IUnknown*)pRenderingParams)
        {
        }
    }
}
