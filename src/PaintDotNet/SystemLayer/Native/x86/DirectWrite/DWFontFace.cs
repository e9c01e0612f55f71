/*
 * Wraps a native DirectWrite font face pointer behind the managed IFontFace interface.
 */
using PaintDotNet.DirectWrite;

namespace PaintDotNet.SystemLayer.Native.x86.DirectWrite
{
    internal unsafe class DWFontFace : DWObject, IFontFace
    {
        private global::TerraFX.Interop.DirectX.IDWriteFontFace* m_pFontFace;
    }
}
