/*
 * A text render target that lends out a GDI device context handle, given back through ReleaseHdc,
 * and holds render mode, uint-packed colors and background mode.
 */
using PaintDotNet.Threading;
using PaintDotNet.Typography;
using System;

namespace PaintDotNet.SystemLayer.GdiText
{
    public interface IHdcTextRenderTarget
        : ITextRenderTarget, IThreadAffinitizedObject, IDisposable
    {
        IntPtr GetHdc();
        void ReleaseHdc(IntPtr hdc);

        HdcRenderMode RenderMode { get; set; }

        uint ForeColor { get; set; }
        uint BackColor { get; set; }
        HdcBackgroundMode BackMode { get; set; }
    }
}
