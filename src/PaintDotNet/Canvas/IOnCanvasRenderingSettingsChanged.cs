/*
 * Callback contract called when the canvas rendering settings change.
 */
namespace PaintDotNet.Canvas;

internal interface IOnCanvasRenderingSettingsChanged
{
    void OnCanvasRenderingSettingsChanged();
}
