using PaintDotNet.DirectWrite;

namespace PaintDotNet.SystemLayer.Native.x86.DirectWrite
{
    /// <summary>
    /// Derives from DWPixelSnapping because IDWriteTextRenderer extends IDWritePixelSnapping in
    /// DirectWrite.
    /// </summary>
    internal unsafe class DWTextRenderer : DWPixelSnapping, ITextRenderer
    {
        private global::IDWriteTextRenderer* m_pTextRenderer;
    }
}
