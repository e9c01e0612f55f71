/*
 * Extends a render target with settable text state: an Opaque flag and integer fore and back
 * colors.
 */
using System.Windows;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Typography
{
    public interface ITextRenderTarget
        : IRenderTarget
    {
        bool Opaque { get; set; }

        int ForeColor { get; set; }

        int BackColor { get; set; }
    }
}
