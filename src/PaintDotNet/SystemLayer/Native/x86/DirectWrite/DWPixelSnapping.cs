/*
 * Wraps a native DirectWrite pixel snapping interface pointer as the managed IPixelSnapping type.
 */
using PaintDotNet.DirectWrite;

namespace PaintDotNet.SystemLayer.Native.x86.DirectWrite
{
    internal unsafe class DWPixelSnapping : DWObject, IPixelSnapping
    {
        private global::TerraFX.Interop.DirectX.IDWritePixelSnapping* m_pPixelSnapping;
    }
}
