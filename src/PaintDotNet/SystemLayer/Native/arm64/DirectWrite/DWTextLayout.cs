/*
 * Wraps a native text layout. The native layout interface extends the text-format interface, so
 * the pointer is passed up as a format, and DWTextFormat's cache cleanup covers this type as well.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.DirectWrite;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    internal unsafe class DWTextLayout
        : DWTextFormat
        , ITextLayout
    {
        private IDWriteTextLayout* m_pTextLayout
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteTextLayout*)GetNativeObjectNoAddRef();
        }

        internal DWTextLayout(
            IDWriteTextLayout* pTextLayout)
            : base(
                (IDWriteTextFormat*)pTextLayout)
        {
        }
    }
}
