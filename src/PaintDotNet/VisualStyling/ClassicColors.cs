using System.Drawing;

namespace PaintDotNet.VisualStyling;

/// <summary>
/// The colours of the classic look, taken from the system's colour scheme (read on every call, so
/// a change of scheme shows at the next paint).
/// </summary>
internal static class ClassicColors
{
    /// <summary>
    /// The fill of the workspace around the canvas: the system's application workspace colour.
    /// </summary>
    public static Color CanvasBackFillColor => SystemColors.AppWorkspace;
}
