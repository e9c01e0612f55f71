/*
 * Selects automatic, hardware, or software canvas rendering.
 */
namespace PaintDotNet.Canvas;

internal enum CanvasRenderingMode
{
    Auto,
    Hardware,
    Software
}
