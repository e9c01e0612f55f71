/*
 * Wraps a native DirectWrite text renderer pointer and builds on the pixel snapping wrapper it
 * derives from.
 */
using PaintDotNet.DirectWrite;

namespace PaintDotNet.SystemLayer.Native.x86.DirectWrite
{
    internal unsafe class DWTextRenderer : DWPixelSnapping, ITextRenderer
    {
        /// <summary>
        /// Held apart from the base class's private pixel snapping pointer.
        /// </summary>
        private global::TerraFX.Interop.DirectX.IDWriteTextRenderer* m_pTextRenderer;
    }
}
