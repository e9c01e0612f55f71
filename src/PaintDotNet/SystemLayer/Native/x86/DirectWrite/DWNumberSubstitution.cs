/*
 * Exposes a native DirectWrite number substitution object through the managed INumberSubstitution
 * interface by holding its raw pointer.
 */
using PaintDotNet.DirectWrite;

namespace PaintDotNet.SystemLayer.Native.x86.DirectWrite
{
    internal unsafe class DWNumberSubstitution : DWObject, INumberSubstitution
    {
        private global::TerraFX.Interop.DirectX.IDWriteNumberSubstitution* m_pNumberSubstitution;
    }
}
