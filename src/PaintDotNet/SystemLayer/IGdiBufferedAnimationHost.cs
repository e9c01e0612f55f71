using System.Windows.Forms;
using PaintDotNet.Gdi;

namespace PaintDotNet.SystemLayer;

/// <summary>
/// Implemented by controls that paint animation frames into a GDI buffer.
/// </summary>
internal interface IGdiBufferedAnimationHost
{
    /// <summary>
    /// Paints a single animation frame with GDI.
    /// </summary>
    /// <param name="ctx">
    /// Contains various parameters for the painting operation.
    /// </param>
    void GdiPaintAnimationFrame(IGdiPaintContext ctx);

    /// <inheritdoc cref="Control.GetStyle(ControlStyles)" />
    bool GetStyle(ControlStyles style);
}
